/*
 * Drives the status screen: on load it fills the player's equipment icons, guardian rings and
 * selected skill, and it wires the back and navigation buttons to scene changes run behind a
 * fader. The Android back key goes through keyEscape, which Start swaps between going home and
 * closing the purchase or help panel, depending on which one is open. The isOpenFromStatus flag on
 * GameManager records whether the next scene was opened from here.
 */
using UnityEngine;
using System;
using CodeStage.AntiCheat.ObscuredTypes;

public class StatusManage : SceneInstance<StatusManage>
{
    /// <summary>
    /// The icon and ring objects are searched for children named Item, PetIcon, PetLevel, SkillIcon
    /// and SkillLevel.
    /// </summary>
    public GameObject statusPanel;
    public GameObject starPref;
    public GameObject weaponIcon;
    public GameObject shieldIcon;
    public GameObject helmIcon;
    public GameObject suiteIcon;
    public GameObject skillButton;
    public GameObject petRing1;
    public GameObject petRing2;
    public GameObject petRing3;
    public PlayerInformationController playerInformation;

    /// <summary>
    /// These containers receive one starPref child per star and lay the stars out with their
    /// UIGrid.
    /// </summary>
    public GameObject _weaponStar;
    public GameObject _shieldStar;
    public GameObject _helmStar;
    public GameObject _suiteStar;
    public GameObject _pet1Star;
    public GameObject _pet2Star;
    public GameObject _pet3Star;

    /// <summary>
    /// The GameObject names of these buttons pick the target scene in OnClickNavigationButton.
    /// </summary>
    public GameObject trainingButton;
    public GameObject equipmentButton;
    public GameObject guardianButton;
    public GameObject skillsceneButton;

    protected override void Awake()
    {
        base.Awake();
        // Sound and sprite sheets are set up for the current scene name in Awake, before Start
        // fills sprites through SpriteSheetUtil.
        Main.SoundManager.SoundUtilInit(Main.GameManager.onScene.ToString());
        MonoInstance<SpriteSheetUtil>.Instance.Init(Main.GameManager.onScene.ToString());

        // StatusBar and HelpButton are initialised here, before Start adds its click handlers to
        // them.
        MonoInstance<StatusBar>.Instance.Init();
        MonoInstance<HelpButton>.Instance.Init();
    }

    protected override void Start()
    {
        base.Start();
        // LoadResource runs before the handlers below are attached. isOpenFromStatus is reset to
        // false on arrival; OnClickNavigationButton sets it true only when leaving for another
        // scene.
        LoadResource();
        Main.GameManager.isOpenFromStatus = false;
        // The default back action goes home; the handlers below swap keyEscape while a panel is
        // open and restore it on close.
        keyEscape = OnAndroidBackButton;
        MonoInstance<StatusBar>.Instance.AddOnClickToPurchaseBackButton((GameObject button) =>
        {
            keyEscape = OnAndroidBackButton;
        });
        MonoInstance<StatusBar>.Instance.AddOnClickToOpenPurchasePanelButton((GameObject button) =>
        {
            keyEscape = () =>
            {
                // While the purchase panel is open, back simulates a click on its back button,
                // whose handler above restores the default.
                UIEventListener.Get(MonoInstance<StatusBar>.Instance.purchaseBackButton.gameObject).onClick(MonoInstance<StatusBar>.Instance.purchaseBackButton.gameObject);
            };
        });
        MonoInstance<HelpButton>.Instance.AddOnClickToOpenHelpPanel((GameObject button) =>
        {
            keyEscape = () =>
            {
                // While help is open, back simulates a click on the dim object; closing the help
                // panel restores the default.
                UIEventListener.Get(MonoInstance<HelpButton>.Instance.dim).onClick(MonoInstance<HelpButton>.Instance.dim);
            };
        });
        MonoInstance<HelpButton>.Instance.AddOnClickToClosePanel((GameObject button) =>
        {
            keyEscape = OnAndroidBackButton;
        });

        // All four buttons share one handler that picks the scene from the clicked object's name.
        UIEventListener.Get(trainingButton).onClick = OnClickNavigationButton;
        UIEventListener.Get(equipmentButton).onClick = OnClickNavigationButton;
        UIEventListener.Get(guardianButton).onClick = OnClickNavigationButton;
        UIEventListener.Get(skillsceneButton).onClick = OnClickNavigationButton;
    }

    protected override void Update()
    {
        // Only forwards to the base update.
        base.Update();
    }

    #region Button(s)
    public void OnAndroidBackButton()
    {
        // Passes null because BackToHome does not use its button argument.
        BackToHome(null);
    }

    void BackToHome(GameObject button)
    {
        ShowSceneFader(true, () =>
        {
            // The change to Home runs in the fader callback and is skipped while TutorialManager
            // reports a valid tutorial state.
            if (Main.TutorialManager.IsValidTutorialState())
            {
                return;
            }

            Main.GameManager.ChangeScene(GameManager.Scene.Home);
        });
    }
    #endregion

    #region Load Resource
    public void LoadResource()
    {
        // Player information is initialised before its display container, and then the status
        // content is filled.
        playerInformation.Init();
        playerInformation.displayContainer.Init();
        SetStatus();
    }
    #endregion

    public void OpenStatusPanel()
    {
        statusPanel.SetActive(true);
    }

    public void SetStatus()
    {
        // The order is: show the panel, hook the status bar back button to BackToHome, set the
        // localized title, then fill equipment, guardians and skill.
        OpenStatusPanel();

        MonoInstance<StatusBar>.Instance.AddOnClickToBackButton(BackToHome);
        MonoInstance<StatusBar>.Instance.SetTitleLabel(Localization.Get("world_status"));

        SetEquipment();
        SetPetDesk();
        SetSkillButton();
    }

    public void OnClickNavigationButton(GameObject button)
    {
        // Defaults to Status, so an object with an unlisted name requests the Status scene.
        GameManager.Scene selectedScene = GameManager.Scene.Status;

        // Cases match GameObject names exactly; renaming a button in the scene breaks its route.
        switch (button.name)
        {
            case "TrainingButton":
                selectedScene = GameManager.Scene.Training;
                break;
            case "SkillSceneButton":
                selectedScene = GameManager.Scene.Skill;
                break;
            case "EquipmentButton":
                selectedScene = GameManager.Scene.Inventory;
                break;
            case "GuardianButton":
                selectedScene = GameManager.Scene.Guardians;
                break;
        }

        // Marks the next scene as opened from status before the fader starts the change.
        Main.GameManager.isOpenFromStatus = true;
        ChangeScence(selectedScene);
    }

    public void ChangeScence(GameManager.Scene scene)
    {
        // The scene switch runs in ShowSceneFader's callback rather than at once.
        ShowSceneFader(true, () =>
        {
            Main.GameManager.ChangeScene(scene);
        });
    }

    public void SetSkillButton()
    {
        // The level label is looked up first because both branches write to it.
        UILabel skillLevelLabel = MonoSingleton<GameObjectUtil>.Instance.FindChildGameObject(skillButton, "SkillLevel").GetComponent<UILabel>();
        if (Main.GameManager.player.playerSkillModel.playerSelectedSkill.IsNotNull())
        {
            UI2DSprite skillSprite = MonoSingleton<GameObjectUtil>.Instance.FindChildGameObject(skillButton, "SkillIcon").GetComponent<UI2DSprite>();

            Debug.Log("SetSkillButton :: " + skillButton);
            Debug.Log("skillLevel :: " + MonoSingleton<GameObjectUtil>.Instance.FindChildGameObject(skillButton, "SkillLevel"));
            // The label reads, for example, LV.5 for level 5, and the icon comes from the skill's
            // iconPath in the sprite sheet.
            skillLevelLabel.text = "LV." + Main.GameManager.player.playerSkillModel.playerSelectedSkill.level;
            skillSprite.sprite2D = MonoInstance<SpriteSheetUtil>.Instance.GetSpriteByName(Main.GameManager.player.playerSkillModel.playerSelectedSkill.iconPath);
        }
        else
        {
            // With no selected skill only the level text is cleared; the icon keeps whatever
            // sprite it had.
            skillLevelLabel.text = string.Empty;
        }
    }

    public void SetPetDesk()
    {
        if (Main.GameManager.player.guardians.selectedGuardianDeck.guardiansList.IsNotNull() && Main.GameManager.player.guardians.selectedGuardianDeck.guardiansList.Count >= 0)
        {
            // num counts the guardians seen so far and selects ring 1, 2 or 3; guardians past the
            // third are counted but not shown.
            int num = 0;
            foreach (var guardianPetObj in Main.GameManager.player.guardians.selectedGuardianDeck.guardiansList)
            {
                num += 1;
                switch (num)
                {
                    case 1:
                        SetPetRing1(guardianPetObj);
                        break;
                    case 2:
                        SetPetRing2(guardianPetObj);
                        break;
                    case 3:
                        SetPetRing3(guardianPetObj);
                        break;
                }
            }
            // Rings left without a guardian are hidden; for example, two guardians lead only to
            // SetPetRing3(null).
            if (num < 3)
            {
                switch (num)
                {
                    case 0:
                        SetPetRing1(null);
                        SetPetRing2(null);
                        SetPetRing3(null);
                        break;
                    case 1:
                        SetPetRing2(null);
                        SetPetRing3(null);
                        break;
                    case 2:
                        SetPetRing3(null);
                        break;
                }
            }
        }
        else
        {
            // A null guardian list hides all three rings.
            SetPetRing1(null);
            SetPetRing2(null);
            SetPetRing3(null);
        }
    }

    public void SetPetRing1(Guardians pet)
    {
        // PetIcon and PetLevel are found by name under the ring on every call.
        UI2DSprite petIcon = MonoSingleton<GameObjectUtil>.Instance.FindChildGameObject(petRing1, "PetIcon").GetComponent<UI2DSprite>();
        UILabel petLevel = MonoSingleton<GameObjectUtil>.Instance.FindChildGameObject(petRing1, "PetLevel").GetComponent<UILabel>();
        if (pet.IsNotNull())
        {
            // The sprite name is icon_guardian_ plus the lowercased path, so a path of Fox gives
            // icon_guardian_fox.
            petIcon.sprite2D = MonoInstance<SpriteSheetUtil>.Instance.GetSpriteByName("icon_guardian_" + pet.path.ToLower());
            petLevel.text = "LV." + pet.level;
            petIcon.color = new Color(1, 1, 1, 1);
            petLevel.color = new Color(1, 1, 1, 1);
            // Adds one starPref child under _pet1Star per star; enabling its UIGrid afterwards
            // lays them out.
            for (int i = 0; i < pet.star; i++)
            {
                MonoSingleton<GameObjectUtil>.Instance.AddChild(_pet1Star, starPref);
            }
            _pet1Star.GetComponent<UIGrid>().enabled = true;
        }
        else
        {
            // An empty ring is hidden by setting alpha to zero; the sprite and any stars are left
            // as they were.
            petIcon.color = new Color(1, 1, 1, 0);
            petLevel.color = new Color(1, 1, 1, 0);
        }
    }

    /// <summary>
    /// Same as SetPetRing1, but using petRing2 and _pet2Star.
    /// </summary>
    public void SetPetRing2(Guardians pet)
    {
        UI2DSprite petIcon = MonoSingleton<GameObjectUtil>.Instance.FindChildGameObject(petRing2, "PetIcon").GetComponent<UI2DSprite>();
        UILabel petLevel = MonoSingleton<GameObjectUtil>.Instance.FindChildGameObject(petRing2, "PetLevel").GetComponent<UILabel>();
        if (pet.IsNotNull())
        {
            petIcon.sprite2D = MonoInstance<SpriteSheetUtil>.Instance.GetSpriteByName("icon_guardian_" + pet.path.ToLower());
            petLevel.text = "LV." + pet.level;
            petIcon.color = new Color(1, 1, 1, 1);
            petLevel.color = new Color(1, 1, 1, 1);
            for (int i = 0; i < pet.star; i++)
            {
                MonoSingleton<GameObjectUtil>.Instance.AddChild(_pet2Star, starPref);
            }
            _pet2Star.GetComponent<UIGrid>().enabled = true;
        }
        else
        {
            petIcon.color = new Color(1, 1, 1, 0);
            petLevel.color = new Color(1, 1, 1, 0);
        }
    }

    /// <summary>
    /// Same as SetPetRing1, but using petRing3 and _pet3Star.
    /// </summary>
    public void SetPetRing3(Guardians pet)
    {
        UI2DSprite petIcon = MonoSingleton<GameObjectUtil>.Instance.FindChildGameObject(petRing3, "PetIcon").GetComponent<UI2DSprite>();
        UILabel petLevel = MonoSingleton<GameObjectUtil>.Instance.FindChildGameObject(petRing3, "PetLevel").GetComponent<UILabel>();
        if (pet.IsNotNull())
        {
            petIcon.sprite2D = MonoInstance<SpriteSheetUtil>.Instance.GetSpriteByName("icon_guardian_" + pet.path.ToLower());
            petLevel.text = "LV." + pet.level;
            petIcon.color = new Color(1, 1, 1, 1);
            petLevel.color = new Color(1, 1, 1, 1);
            for (int i = 0; i < pet.star; i++)
            {
                MonoSingleton<GameObjectUtil>.Instance.AddChild(_pet3Star, starPref);
            }
            _pet3Star.GetComponent<UIGrid>().enabled = true;
        }
        else
        {
            petIcon.color = new Color(1, 1, 1, 0);
            petLevel.color = new Color(1, 1, 1, 0);
        }
    }

    public void SetEquipment()
    {
        // Each slot sets its sprite and star row from the player's matching equipment.
        SetEquipmentWeapon();
        SetEquipmentShield();
        SetEquipmentHelm();
        SetEquipmentSuite();
    }

    private void SetEquipmentWeapon()
    {
        UI2DSprite weaponSprite = MonoSingleton<GameObjectUtil>.Instance.FindChildGameObject(weaponIcon, "Item").GetComponent<UI2DSprite>();
        // The sprite name is the weapon's path plus _Weapon; the other slots use _Shield, _Helm
        // and _Suite.
        weaponSprite.sprite2D = MonoInstance<SpriteSheetUtil>.Instance.GetSpriteByName(Main.GameManager.player.weapon.path + "_Weapon");

        // Adds one starPref per weapon star, then enables the UIGrid to lay them out.
        for (int i = 0; i < Main.GameManager.player.weapon.star; i++)
        {
            MonoSingleton<GameObjectUtil>.Instance.AddChild(_weaponStar, starPref);
        }
        _weaponStar.GetComponent<UIGrid>().enabled = true;
    }

    private void SetEquipmentShield()
    {
        UI2DSprite shieldSprite = MonoSingleton<GameObjectUtil>.Instance.FindChildGameObject(shieldIcon, "Item").GetComponent<UI2DSprite>();
        // Same pattern as the weapon slot, with the shield's path and stars.
        shieldSprite.sprite2D = MonoInstance<SpriteSheetUtil>.Instance.GetSpriteByName(Main.GameManager.player.shield.path + "_Shield");

        for (int i = 0; i < Main.GameManager.player.shield.star; i++)
        {
            MonoSingleton<GameObjectUtil>.Instance.AddChild(_shieldStar, starPref);
        }
        _shieldStar.GetComponent<UIGrid>().enabled = true;
    }

    private void SetEquipmentHelm()
    {
        UI2DSprite helmSprite = MonoSingleton<GameObjectUtil>.Instance.FindChildGameObject(helmIcon, "Item").GetComponent<UI2DSprite>();
        // Same pattern, with the helm.
        helmSprite.sprite2D = MonoInstance<SpriteSheetUtil>.Instance.GetSpriteByName(Main.GameManager.player.helm.path + "_Helm");

        for (int i = 0; i < Main.GameManager.player.helm.star; i++)
        {
            MonoSingleton<GameObjectUtil>.Instance.AddChild(_helmStar, starPref);
        }
        _helmStar.GetComponent<UIGrid>().enabled = true;
    }

    private void SetEquipmentSuite()
    {
        UI2DSprite suiteSprite = MonoSingleton<GameObjectUtil>.Instance.FindChildGameObject(suiteIcon, "Item").GetComponent<UI2DSprite>();
        // Same pattern, with the suite.
        suiteSprite.sprite2D = MonoInstance<SpriteSheetUtil>.Instance.GetSpriteByName(Main.GameManager.player.suite.path + "_Suite");

        for (int i = 0; i < Main.GameManager.player.suite.star; i++)
        {
            MonoSingleton<GameObjectUtil>.Instance.AddChild(_suiteStar, starPref);
        }
        _suiteStar.GetComponent<UIGrid>().enabled = true;
    }
}
