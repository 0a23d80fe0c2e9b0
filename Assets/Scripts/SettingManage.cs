/*
 * Registers with the home scene controller on Awake and controls the settings panel and its four
 * sub-containers, each Open method showing exactly one of them. Opening or closing the panel
 * always resets to the main settings view and toggles the home buttons opposite to the panel. It
 * also rewires escape and the status bar's purchase buttons, so back navigation closes whichever
 * layer is on top.
 */
using UnityEngine;

[System.Serializable]
public class SettingManage : MonoBehaviour {
	public GameObject settingContrainer;
	public GameObject profileContrainer;
	public GameObject languageContrainer;
	public GameObject generalContrainer;

	public GameObject settingPanel;
	public UILabel facebookLabel;

	void Awake ()
	{
		MonoInstance<HomeSceneController>.Instance.SettingRegister(this);
	}

	public void SetSettingPanel(bool isOpened)
	{
		Debug.Log("OPEN  "+ isOpened);
		// Resetting to the main view first means reopening never lands on a sub-page that was left
		// open last time.
		this.OpenMainSetting();

		settingPanel.SetActive(isOpened);

		// Home buttons hide while settings are open and reappear when settings close.
		MonoInstance<HomeSceneController>.Instance.SetButtonContrainer(!isOpened);

		if(isOpened)
		{
			// Returning from the purchase panel while settings are open makes escape close
			// settings again.
			MonoInstance<StatusBar>.Instance.AddAndResetOnClickToPurchaseBackButton(delegate (GameObject button) {
				MonoInstance<HomeSceneController>.Instance.keyEscape = () => {
					SetSettingPanel(false);
				};
			});
			
			// While the purchase panel is open, escape fires the purchase back button's click
			// listener.
			MonoInstance<StatusBar>.Instance.AddOnClickToOpenPurchasePanelButton(delegate (GameObject button) {
				MonoInstance<HomeSceneController>.Instance.keyEscape = () => {
					UIEventListener.Get(MonoInstance<StatusBar>.Instance.purchaseBackButton.gameObject).onClick(MonoInstance<StatusBar>.Instance.purchaseBackButton.gameObject);
				};
			});
			
			MonoInstance<HomeSceneController>.Instance.SetCharacterBack();
			
			MonoInstance<HomeSceneController>.Instance.keyEscape = () => {
				SetSettingPanel(false);
			};
		}
		else
		{
			// With settings closed, leaving the purchase panel restores the home escape handler
			// and brings the character forward.
			MonoInstance<StatusBar>.Instance.AddAndResetOnClickToPurchaseBackButton(delegate (GameObject button) {
				MonoInstance<HomeSceneController>.Instance.keyEscape = MonoInstance<HomeSceneController>.Instance.HomeOnAndroidBackButton;
				MonoInstance<HomeSceneController>.Instance.SetCharacterFront();
			});
			
			MonoInstance<StatusBar>.Instance.AddOnClickToOpenPurchasePanelButton(delegate (GameObject button) {
				MonoInstance<HomeSceneController>.Instance.keyEscape = () => {
					UIEventListener.Get(MonoInstance<StatusBar>.Instance.purchaseBackButton.gameObject).onClick(MonoInstance<StatusBar>.Instance.purchaseBackButton.gameObject);
				};
				MonoInstance<HomeSceneController>.Instance.SetCharacterBack();
			});
			
			MonoInstance<HomeSceneController>.Instance.SetCharacterFront();
			
			MonoInstance<HomeSceneController>.Instance.keyEscape = () => {
				MonoInstance<HomeSceneController>.Instance.HomeOnAndroidBackButton();
			};	
		}
	}

	public void OpenMainSetting()
	{
		settingContrainer.SetActive(true);
		profileContrainer.SetActive(false);
		languageContrainer.SetActive(false);
		generalContrainer.SetActive(false);
	}

	public void OpenProfile()
	{
		settingContrainer.SetActive(false);
		profileContrainer.SetActive(true);
		languageContrainer.SetActive(false);
		generalContrainer.SetActive(false);

		// The Facebook label is refreshed each time the profile opens, since FacebookLoginButton's
		// login or logout may have changed the state.
		facebookLabel.text = Main.FacebookManager.isLoggedIn ? Localization.Get("setting_facebook_logout") : Localization.Get("setting_facebook_login");
	}

	public void OpenLanguage()
	{
		settingContrainer.SetActive(false);
		profileContrainer.SetActive(false);
		languageContrainer.SetActive(true);
		generalContrainer.SetActive(false);
	}

	public void OpenGeneral()
	{
		settingContrainer.SetActive(false);
		profileContrainer.SetActive(false);
		languageContrainer.SetActive(false);
		generalContrainer.SetActive(true);
	}
}
