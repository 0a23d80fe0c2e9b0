/*
 * Routes NGUI clicks by this object's name: "Redeem" submits the item code, and "Back" hides the
 * panel.
 */
using UnityEngine;

public class ItemCodeButton : MonoBehaviour {

	void OnClick () {
		switch (this.gameObject.name) {
		case "Redeem":
			MonoInstance<ItemCodeController>.Instance.SubmitItemCode();
			break;
		case "Back":
			MonoInstance<ItemCodeController>.Instance.SetItemCodePanel(false);
			break;
		}
	}
}
