/*
 * Registers itself with the item-code controller on Start. On submit, it strips NGUI symbols from
 * the typed text and stores the result as the controller's item code.
 */
using UnityEngine;

public class ItemCodeInput : MonoBehaviour {

	/*Reference*/
	public UIInput input;	//input component

	void Start () {
		MonoInstance<ItemCodeController>.Instance.RegisterItemCodeInput(this);
	}

	#region Input Feature
	public void OnSubmit () {
		if (input.value.IsNotNull()) {
			string temp = NGUIText.StripSymbols(input.value);
			if (!string.IsNullOrEmpty(this.name)) {
				MonoInstance<ItemCodeController>.Instance.itemCode = temp;	
			}
		}
	}
	#endregion
}
