/*
 * Disables this language button at start if its language is already active.
 */
using UnityEngine;

public class SettingLanguageButton : MonoBehaviour {
	public LocalizeUtils.Language language;
	void Start() {
		if (Localization.language == language.ToString()) {
			this.GetComponent<UIButton>().isEnabled = false;
		}
	}
}
