using UnityEngine;

// Lets the player tap the guardian shown in the guardian scene to see it move.
public class GuardianViewer : MonoBehaviour
{
	/// <summary>
	/// NGUI sends OnClick to this object. A GuardianDisplayCharacter must be on the same object.
	/// </summary>
	private void OnClick()
	{
		GetComponent<GuardianDisplayCharacter>().PlayGachaAnimation();
	}
}
