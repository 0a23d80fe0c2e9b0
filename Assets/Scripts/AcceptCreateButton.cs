/*
 * Button click handler that submits character creation through CreaterCtrl.AcceptCustomize.
 */
using UnityEngine;

public class AcceptCreateButton : MonoBehaviour {

	void OnClick () {
		MonoInstance<CreaterCtrl>.Instance.AcceptCustomize();
	}
}
