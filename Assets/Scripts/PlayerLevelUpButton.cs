using UnityEngine;

/// <summary>
/// NGUI click handler that destroys the linked level-up dialog, passing true.
/// </summary>
public class PlayerLevelUpButton : MonoBehaviour {

    public PlayerLevelUpDialog manageObj;

    void OnClick()
    {
        manageObj.Destroy(true);
    }
}
