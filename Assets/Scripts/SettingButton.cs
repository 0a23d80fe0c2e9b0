/*
 * A shared handler for setting-menu buttons, switched on the GameObject's name. At start, the BGM,
 * SFX and PathHint buttons show an enabled or _disable sprite based on stored preferences. A click
 * navigates the settings panels, quits, opens support, logs out, binds the account, or toggles a
 * setting and swaps its sprite. Choosing a different language asks for confirmation, then sets the
 * language, reloads fonts and returns to the splash scene.
 */
using UnityEngine;

public class SettingButton : MonoBehaviour {
	UI2DSprite sprite;

	void Start ()
	{
		switch(this.gameObject.name)
		{
		case "BGM":
			sprite = MonoSingleton<GameObjectUtil>.Instance.FindChildGameObject(gameObject, "Audio").GetComponent<UI2DSprite>();
			// BGM and SFX states are read as bools that default to on; the hint state is an int
			// where 1 means on, also defaulting to on.
			bool isBgmEnable = PlayerPrefsUtil.GetBool("bgmActiveKey", true);
			// Sprite names gain a _disable suffix when the setting is off; for example,
			// button_paused_bgm becomes button_paused_bgm_disable.
			string bgmSpriteName = "button_paused_bgm" + (isBgmEnable ? string.Empty : "_disable");
			
			sprite.sprite2D = MonoInstance<SpriteSheetUtil>.Instance.GetSpriteByName(bgmSpriteName);
			break;
		case "SFX":
			sprite = MonoSingleton<GameObjectUtil>.Instance.FindChildGameObject(gameObject, "SoundEffect").GetComponent<UI2DSprite>();
			bool isSfxEnable = PlayerPrefsUtil.GetBool("sfxActiveKey", true);
			string sfxSpriteName = "button_paused_sfx" + (isSfxEnable ? string.Empty : "_disable");
			
			sprite.sprite2D = MonoInstance<SpriteSheetUtil>.Instance.GetSpriteByName(sfxSpriteName);
			break;
		case "PathHint":
			sprite = MonoSingleton<GameObjectUtil>.Instance.FindChildGameObject(gameObject, "Hint").GetComponent<UI2DSprite>();
			bool isHintEnable = PlayerPrefsUtil.GetInt("hintActiveKey", 1) == 1;
			string hintSpriteName = "button_paused_guide" + (isHintEnable ? string.Empty : "_disable");
			
			sprite.sprite2D = MonoInstance<SpriteSheetUtil>.Instance.GetSpriteByName(hintSpriteName);
			break;
		}
	}

	void OnClick () {
		switch(this.gameObject.name)
		{
		case "Quit":
			Application.Quit();
			break;
		
		case "Resume":
			MonoInstance<HomeSceneController>.Instance.settingManage.SetSettingPanel(false);
			break;

		case "Language":
			MonoInstance<HomeSceneController>.Instance.settingManage.OpenLanguage();
			break;

		case "Report":
			Application.OpenURL(PGConstants.COSTOMER_SUPPORT_URL);
			break;

		case "UserProfile":
			MonoInstance<HomeSceneController>.Instance.settingManage.OpenProfile();
			break;

		case "General":
			MonoInstance<HomeSceneController>.Instance.settingManage.OpenGeneral();
			break;

		case "ItemCode":
			MonoInstance<ItemCodeController>.Instance.SetItemCodePanel(true);
			break;

		case "Logout":
			// Logs out of both the game account and Facebook.
			Main.AuthenticationManager.Logout();
			Main.FacebookManager.Logout();
			break;

		case "Binding":
			Main.AuthenticationManager.BindingAccount();
			break;

		case "Back":
			MonoInstance<HomeSceneController>.Instance.settingManage.OpenMainSetting();
			break;
			
		case "BGM":
			sprite = MonoSingleton<GameObjectUtil>.Instance.FindChildGameObject(gameObject, "Audio").GetComponent<UI2DSprite>();
			
			// This branch does not write bgmActiveKey itself, unlike PathHint below, which sets
			// hintActiveKey directly.
			if (PlayerPrefsUtil.GetBool("bgmActiveKey", true))
			{
				sprite.sprite2D = MonoInstance<SpriteSheetUtil>.Instance.GetSpriteByName("button_paused_bgm_disable");
				Main.SoundManager.DisableBgmSound();
			}
			else
			{
				sprite.sprite2D = MonoInstance<SpriteSheetUtil>.Instance.GetSpriteByName("button_paused_bgm");
				// Re-enabling music plays SimpleBGM.
				Main.SoundManager.EnableBgmSound(SoundManager.BgmName.SimpleBGM);
			}

			break;
		
		case "SFX":
			sprite = MonoSingleton<GameObjectUtil>.Instance.FindChildGameObject(gameObject, "SoundEffect").GetComponent<UI2DSprite>();
			
			if (PlayerPrefsUtil.GetBool("sfxActiveKey", true))
			{
				sprite.sprite2D = MonoInstance<SpriteSheetUtil>.Instance.GetSpriteByName("button_paused_sfx_disable");
				Main.SoundManager.DisableSfxSound();
			}
			else
			{
				sprite.sprite2D = MonoInstance<SpriteSheetUtil>.Instance.GetSpriteByName("button_paused_sfx");
				Main.SoundManager.EnableSfxSound();
			}
			
			break;

		case "PathHint":
			sprite = MonoSingleton<GameObjectUtil>.Instance.FindChildGameObject(gameObject, "Hint").GetComponent<UI2DSprite>();
			
			// Flips hintActiveKey between 1 and 0 and shows the matching sprite.
			if (PlayerPrefsUtil.GetInt("hintActiveKey", 1) == 1)
			{
				sprite.sprite2D = MonoInstance<SpriteSheetUtil>.Instance.GetSpriteByName("button_paused_guide_disable");
				PlayerPrefsUtil.SetInt("hintActiveKey", 0);
			}
			else
			{
				sprite.sprite2D = MonoInstance<SpriteSheetUtil>.Instance.GetSpriteByName("button_paused_guide");
				PlayerPrefsUtil.SetInt("hintActiveKey", 1);
			}
			break;
		case "LanguageButton":
			// The language comes from the SettingLanguageButton on the same object; picking the
			// current language does nothing.
			LocalizeUtils.Language language = this.GetComponent<SettingLanguageButton>().language;
			if(Localization.language != language.ToString())
			{
				AlertDialog.ShowYesNoPopup(Localization.Get("dialog_language_title"), 
				                           string.Format(Localization.Get("dialog_switch_language"), Main.GameManager.GetLanguageName(language)), 
				                           delegate {
					Localization.language = language.ToString();
					LocalizeUtils.LoadFont();
					MonoInstance<HomeSceneController>.Instance.GoToSplashSceen();
				}, null);
			}
			break;
		}
	}
}
