/*
 * On click, asks the ad manager singleton to play an ad.
 */
using UnityEngine;

public class ReviveButton : MonoBehaviour {

	void OnClick()
	{
		MonoSingleton<JallalixVungleManager>.Instance.PlayAds();
	}
	
}
