/*
 * One button in the language panel. When the panel is open for a second time, the button for the
 * current language is disabled and the others are enabled. A click asks for confirmation. A yes
 * sets the language, loads fonts, saves prefs, closes the panel and records that a language was
 * chosen.
 */
using UnityEngine;

public class SelectLanguageButton : MonoBehaviour
{
	public LocalizeUtils.Language language;

	private void OnEnable()
	{
		if (MonoInstance<LoginSceneController>.Instance.languagePanelCtrl.isOpenSecondTime)
		{
			UIButton component = base.gameObject.GetComponent<UIButton>();
			BoxCollider component2 = base.gameObject.GetComponent<BoxCollider>();
			// The enum's name is compared with the Localization.language string, so the two must
			// match for the current language to be detected.
			if (language.ToString() == Localization.language)
			{
				component.SetState(UIButtonColor.State.Disabled, true);
				component2.enabled = false;
			}
			else
			{
				component.SetState(UIButtonColor.State.Normal, true);
				component2.enabled = true;
			}
		}
	}

	private void OnClick()
	{
		AlertDialog.ShowYesNoPopup(Localization.Get("dialog_language_title"), string.Format(Localization.Get("dialog_select_language"), Main.GameManager.GetLanguageName(language)), delegate
		{
			SetLanguageByName();
			MonoInstance<LoginSceneController>.Instance.SetLanguagePanel(false);
			PlayerPrefsUtil.SetBool("SET_LANGUAGE", true);
		}, null);
	}

	private void SetLanguageByName()
	{
		Localization.language = language.ToString();
		LocalizeUtils.LoadFont();
		PlayerPrefs.Save();
	}
}
