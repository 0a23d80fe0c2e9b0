/*
 * On click, calls SetManaAll with 5 on the gameplay controller's guardian manager.
 */
using UnityEngine;

public class SAmpleClick : MonoBehaviour
{

    // Use this for initialization
    void Start()
    { }

    void OnClick()
    {
        MonoInstance<GamePlayController>.Instance.manageGuardian.SetManaAll(5);
    }

}
