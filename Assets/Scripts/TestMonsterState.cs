using UnityEngine;

public class TestMonsterState : MonoBehaviour {

	/// <summary>
	/// Empty body, so clicking this does nothing.
	/// </summary>
	public void OnClick() {
	}
}
