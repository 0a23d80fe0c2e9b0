/*
 * At Start, sets this object's UILabel to one localized string.
 */
using UnityEngine;

public class TestLocalize : MonoBehaviour
{
	void Start()
	{
		this.GetComponent<UILabel>().text = Localization.Get("GamePlay_16.5");
	}
}
