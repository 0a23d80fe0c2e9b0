/*
 * Holds scene references for a redeemed-item view: item prefab, panel, grid and dim overlay.
 */
using UnityEngine;

public class RedeemItemController : MonoBehaviour {
	
	/*Reference*/
	public GameObject itemtPrefab;
	public GameObject redeemPanel;
	public UIGrid grid;
	public GameObject dim;

	/*Core*/
	public void Init (ItemCodeRedeemData redeemData) {

	}
}
