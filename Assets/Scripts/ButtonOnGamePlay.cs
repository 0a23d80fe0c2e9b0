using UnityEngine;

/// <summary>
/// One script serves many buttons, and its behaviour is chosen by the GameObject's name. Renaming
/// an object in the scene breaks its button.
/// </summary>
public class ButtonOnGamePlay : MonoBehaviour
{
    UI2DSprite sprite;

	/// <summary>
	/// The icons show the stored settings. Sound effects and music default to on, and the hint
	/// defaults to 1 (shown).
	/// </summary>
	void Start ()
    {
        if(gameObject.name == "SFX")
        {
            sprite = MonoSingleton<GameObjectUtil>.Instance.FindChildGameObject(gameObject, "SoundEffect").GetComponent<UI2DSprite>();

            bool idSfxState = PlayerPrefsUtil.GetBool("sfxActiveKey", true);

            if(idSfxState == true)
                sprite.sprite2D = MonoInstance<SpriteSheetUtil>.Instance.GetSpriteByName("button_paused_sfx");
            else
                sprite.sprite2D = MonoInstance<SpriteSheetUtil>.Instance.GetSpriteByName("button_paused_sfx_disable");               
        }
        else if(gameObject.name == "BGM")
        {
            sprite = MonoSingleton<GameObjectUtil>.Instance.FindChildGameObject(gameObject, "Audio").GetComponent<UI2DSprite>();

            bool idBgmState = PlayerPrefsUtil.GetBool("bgmActiveKey", true);

            if(idBgmState == true)
                sprite.sprite2D = MonoInstance<SpriteSheetUtil>.Instance.GetSpriteByName("button_paused_bgm");
            else
                sprite.sprite2D = MonoInstance<SpriteSheetUtil>.Instance.GetSpriteByName("button_paused_bgm_disable");
        }
        else if(gameObject.name == "PathHint")
        {
            sprite = MonoSingleton<GameObjectUtil>.Instance.FindChildGameObject(gameObject, "Hint").GetComponent<UI2DSprite>();

            // The hint is stored as an int, 1 or 0, while the sound settings are bools.
            int idHintState = PlayerPrefsUtil.GetInt("hintActiveKey", 1);

            if(idHintState == 1)
                sprite.sprite2D = MonoInstance<SpriteSheetUtil>.Instance.GetSpriteByName("button_paused_guide");
            else
                sprite.sprite2D = MonoInstance<SpriteSheetUtil>.Instance.GetSpriteByName("button_paused_guide_disable");
        }
	}

	/// <summary>
	/// Each toggle reads the current stored state and shows the opposite icon.
	/// </summary>
	void OnClick()
    {
        if(gameObject.name == "AcceptBTN")
        {
            MonoInstance<GamePlayController>.Instance.manageResult.AcceptBackToWorldMap();                                              
        }

        if(gameObject.name == "HomeBTN")
        {
            MonoInstance<GamePlayController>.Instance.manageResult.AcceptBackToHome();
        }
        else if (gameObject.name == "PauseBTN")
        {
            MonoInstance<GamePlayController>.Instance.SetGamePausePanel();
        }
        else if(gameObject.name == "ResumeBTN")
        {
            MonoInstance<GamePlayController>.Instance.SetResumeGame();
            MonoInstance<GamePlayController>.Instance.manageUI.SetPausePanel(false);
        }
        else if(gameObject.name == "SFX")
        {
            sprite = MonoSingleton<GameObjectUtil>.Instance.FindChildGameObject(gameObject, "SoundEffect").GetComponent<UI2DSprite>();

            // Here only the icon changes; SoundManager's calls handle the sound setting itself.
            if(PlayerPrefsUtil.GetBool("sfxActiveKey", true))
            {
                sprite.sprite2D = MonoInstance<SpriteSheetUtil>.Instance.GetSpriteByName("button_paused_sfx_disable");
                Main.SoundManager.DisableSfxSound();
            }
            else
            {
                sprite.sprite2D = MonoInstance<SpriteSheetUtil>.Instance.GetSpriteByName("button_paused_sfx");
                Main.SoundManager.EnableSfxSound();
            }
        }
        else if(gameObject.name == "BGM")
        {
            sprite = MonoSingleton<GameObjectUtil>.Instance.FindChildGameObject(gameObject, "Audio").GetComponent<UI2DSprite>();

            if(PlayerPrefsUtil.GetBool("bgmActiveKey", true))
            {
                sprite.sprite2D = MonoInstance<SpriteSheetUtil>.Instance.GetSpriteByName("button_paused_bgm_disable");
                Main.SoundManager.DisableBgmSound();
            }
            else
            {
                sprite.sprite2D = MonoInstance<SpriteSheetUtil>.Instance.GetSpriteByName("button_paused_bgm");
                Main.SoundManager.EnableBgmSound(SoundManager.BgmName.SimpleBGM);
            }
        }
        else if (gameObject.name == "QuitBTN")
        {
            MonoInstance<GamePlayController>.Instance.manageResult.AcceptLost();
        }
        else if (gameObject.name == "BackHomeBTN")
        {
            // Only Yes goes home; the null leaves No with no action.
            AlertDialog.ShowYesNoPopup(Localization.Get("dialog_game_go_back_home_title"), Localization.Get("dialog_game_go_back_home_detail"), MonoInstance<GamePlayController>.Instance.QuitToHome, null);
        }
        else if (gameObject.name == "RestartBTN")
        {
            Debug.Log("Restart");
            MonoInstance<GamePlayController>.Instance.manageResult.RestartGame();
        }
        else if(gameObject.name == "PathHint")
        {
            sprite = MonoSingleton<GameObjectUtil>.Instance.FindChildGameObject(gameObject, "Hint").GetComponent<UI2DSprite>();

            // The hint toggle writes its own flag, because no manager call does it.
            if(PlayerPrefsUtil.GetInt("hintActiveKey", 1) == 1)
            {
                sprite.sprite2D = MonoInstance<SpriteSheetUtil>.Instance.GetSpriteByName("button_paused_guide_disable");
                PlayerPrefsUtil.SetInt("hintActiveKey", 0);
            }
            else
            {
                sprite.sprite2D = MonoInstance<SpriteSheetUtil>.Instance.GetSpriteByName("button_paused_guide");
                PlayerPrefsUtil.SetInt("hintActiveKey", 1);
            }
        }
	}
}
