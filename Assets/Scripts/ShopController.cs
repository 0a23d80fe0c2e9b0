/*
 * Drives the shop scene, where three tabs (travel, secret, gacha) each show one panel. The travel
 * and secret tabs fetch shop data through GetShopData. Its callback updates the player, copies the
 * item lists through PassData, and then calls AfterLoadItem, which draws the active panel or shows
 * an out-of-stock label. A pool refresh costs diamonds: after a yes/no confirmation, the same
 * fetch runs with the tab's type, and a finished ad runs it with the ad flag set. The field type
 * records the active tab and is read later by AfterLoadItem and RefreshClick, so ClickTab sets it
 * before fetching. Tutorial steps arrive through OnSequenceDonePartial, which moves a pointer or
 * presses gacha buttons according to the step key.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ShopController : SceneInstance<ShopController>, ITutorialController
{
    const float     SHOP_API_WAITING_TIME   =   0.75f;
    public  ShopType                    type;
    public delegate void KeyEscape();
    /// <summary>
    /// Set to type at the start of every ClickTab, even one that returns early. When the
    /// secret-shop unlock is cancelled, UnlockingSecretShop reads it to go back to the travel or
    /// gacha tab.
    /// </summary>
    public ShopType previousTab;
    /// <summary>
    /// PassData replaces this list after each successful fetch. AfterLoadItem treats null or empty
    /// as out of stock.
    /// </summary>
    public List<ShopTravelSecretData>   travelItemList;     // Storage all of the items in the travel shop panel
    public List<ShopTravelSecretData>   secretItemList;     // Storage all of the items in the secret shop panel
    public ShopPanel                    secretShopPanel;
    public ShopPanel                    travelShopPanel;
    public GachaPanel                   gachaShopPanel;
    public GameObject                   SecretBtn;
    public GameObject                   TravelBtn;
    public GameObject                   GachaBtn;

    public GameObject                   secretOutOffStock;          // Label when there is no item in the panel
    public GameObject                   travelOutOffStock;          // Label when there is no item in the panel

    public UILabel                      refreshTravel;
    public UILabel                      refreshSecret;
    public GameObject                   refeshBtnTr;
    public GameObject                   refreshBtnSc;
    /// <summary>
    /// ClickTab switches on this button's name. Only the names "TravelButton", "SecretButton" and
    /// "GachaButton" change the panel.
    /// </summary>
    GameObject                          selectedBtn;
    /// <summary>
    /// RefreshClick clears the "Grid" child of this panel. ClickTab sets it for the travel and
    /// secret tabs only; Start and ClickGachaPanel set it for gacha.
    /// </summary>
    GameObject                          currentPanel;
    /// <summary>
    /// Each GetShopData call replaces this with a new dialog, and AfterLoadItem stops whichever one
    /// is stored at that time.
    /// </summary>
    APILoadingDialog                    apiLoad;
    public LwfEffect                    merchantCharacter;
    public UIPanel                      lwfPanel;
    public DisplayCharacterContainer    playerCharacter;
    /// <summary>
    /// Ad cooldown end times taken from the last successful fetch. UpdateTimeSpan compares them
    /// with the clock on every tick.
    /// </summary>
    public DateTime                     vungleTravelCdEndTime;
    public DateTime                     vungleSecretCdEndTime;

    /// <summary>
    /// Start assigns this to keyEscape, and closing the purchase panel assigns it again.
    /// </summary>
    public void OnAndroidBackButton()
    {
        BackToHome(null);
    }

    /// <summary>
    /// Fades out the scene, then goes to Home. If the tutorial manager reports a valid tutorial
    /// state, the fade finishes without any scene change.
    /// </summary>
    void BackToHome(GameObject button)
    {
        ShowSceneFader(true, delegate
        {
            if (Main.TutorialManager.IsValidTutorialState())
            {
                return;
            }
            Main.GameManager.ChangeScene(GameManager.Scene.Home);
        });
    }

    /// <summary>
    /// base.Awake runs first. Sprite sheets and sound are then set up under the current scene name,
    /// followed by the status bar and the animated characters. The tutorial sequence starts, with
    /// OnSequenceDone as its callback, only while the tutorial is incomplete.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();

        MonoInstance<SpriteSheetUtil>.Instance.Init(Main.GameManager.onScene.ToString());
        Main.SoundManager.SoundUtilInit(Main.GameManager.onScene.ToString());
        MonoInstance<StatusBar>.Instance.Init();

        SetUpLWF();
        if (!Main.GameManager.player.isTutorialComplete)
        {
            Main.TutorialManager.StartSequence(OnSequenceDone);
        }
    }

    /// <summary>
    /// The merchant starts on its "Travel" movie. The player character switches to the shop idle
    /// animation only after its Init calls back.
    /// </summary>
    void SetUpLWF()
    {
        merchantCharacter.SetMovie("Travel");
        playerCharacter.Init(delegate
        {
            playerCharacter.character.SetCharacterAnimation("Idle_shop");
        });
    }

    public bool OnSequenceDone(string key, int currentSequence, TutorialEventLists.SequenceType currentSequenceType)
    {
        print("SEQUENCE GOOOO!!");
        return (OnSequenceDonePartial(key, currentSequence, currentSequenceType));
    }

    /// <summary>
    /// Searches equipListLevel in order and returns the first entry whose level matches. For level
    /// 3 with entries at levels 1, 2 and 3, it returns the third. With no match or an empty list,
    /// it returns a fresh EquipLevel.
    /// </summary>
    EquipLevel GetPlayerInventoryLevel(int level, EquipmentInventory invt)
    {
        var equipLevel      =   new EquipLevel();
        foreach (var item in invt.equipListLevel)
        {
            if (level == item.level)
            {
                equipLevel  =   item;
                break;
            }
        }
        return(equipLevel);
    }

    /// <summary>
    /// Looks up the entry for the inventory's own level.
    /// </summary>
    EquipLevel SetEquipLevel(EquipmentInventory item)
    {
        var equipLevel      =   GetPlayerInventoryLevel(item.level, item);
        return(equipLevel);
    }

    /// <summary>
    /// The opening tab comes from GameManager.onShop, and any value other than Travel or Secret
    /// opens gacha. Each case presets currentPanel and selectedBtn and then calls ClickTab with no
    /// argument, which highlights that button and runs its tab switch.
    /// </summary>
    protected override void Start()
    {
        base.Start();

        Main.SoundManager.PlayBGMFromEnum(SoundManager.BgmName.SimpleBGM);
        this.previousTab= type;
        switch (Main.GameManager.onShop)
        {
            case GameManager.Shop.Travel:
                currentPanel    = travelShopPanel.gameObject;
                selectedBtn     = TravelBtn;
                ClickTab();
                break;

            case GameManager.Shop.Secret:
                currentPanel    = secretShopPanel.gameObject;
                selectedBtn     = SecretBtn;
                ClickTab();
                break;

            case GameManager.Shop.Gacha:
            default:
                currentPanel    = gachaShopPanel.gameObject;
                selectedBtn     = GachaBtn;
                ClickTab();
                break;
        }
        // Reset after use, so the next visit opens on travel unless another scene sets it again.
        Main.GameManager.onShop = GameManager.Shop.Travel;

        // Click listeners are attached only after the first ClickTab, so the opening tab does not
        // come from a click event.
        UIEventListener.Get(this.TravelBtn).onClick     += ClickTab;
        UIEventListener.Get(this.SecretBtn).onClick     += ClickTab;
        UIEventListener.Get(this.GachaBtn).onClick      += ClickTab;
        UIEventListener.Get(this.refeshBtnTr).onClick   += RefreshClick;
        UIEventListener.Get(this.refreshBtnSc).onClick  += RefreshClick;

        // Each label shows the localized refresh text followed by the diamond price of its own
        // shop.
        refreshSecret.text  = Localization.Get("shop_refresh") + " " + PGConstants.SECRET_SHOP_REFRESH_DIAMOND_PRICE.ToString();
        refreshTravel.text  = Localization.Get("shop_refresh") + " " + PGConstants.SHOP_REFRESH_DIAMOND_PRICE.ToString();

        MonoInstance<StatusBar>.Instance.SetTitleLabel(Localization.Get("scene_shop"));
        MonoInstance<StatusBar>.Instance.AddOnClickToBackButton(OnClickBackButton);
        keyEscape = OnAndroidBackButton;

        MonoInstance<StatusBar>.Instance.AddOnClickToPurchaseBackButton(delegate (GameObject button)
        {
            keyEscape = OnAndroidBackButton;
        });

        // While the purchase panel is open, the Android back key calls the purchase back button's
        // click handler directly. That button's own handler then restores OnAndroidBackButton.
        MonoInstance<StatusBar>.Instance.AddOnClickToOpenPurchasePanelButton(delegate (GameObject button)
        {
            keyEscape = delegate() // When the android back button is clicked
            {
                UIEventListener.Get(MonoInstance<StatusBar>.Instance.purchaseBackButton.gameObject).onClick(MonoInstance<StatusBar>.Instance.purchaseBackButton.gameObject);
            };
        });
    }

    /// <summary>
    /// Runs after every GetShopData response, success or failure. It stops the loader, then draws
    /// only the tab named by type. The gacha tab leaves both shop panels unchanged.
    /// </summary>
    void AfterLoadItem()
    {
        this.apiLoad.StopAPILoading();
        if (type == ShopType.Secret)
        {
            if (secretItemList.IsNull() || secretItemList.Count == 0)
            {
                secretOutOffStock.SetActive(true);
            }
            else
            {
                secretOutOffStock.SetActive(false);
                secretShopPanel.Init(secretItemList);
            }
        }
        else if (type == ShopType.Travel)
        {
            if (travelItemList.IsNull() || travelItemList.Count == 0)
            {
                travelOutOffStock.SetActive(true);
            }
            else
            {
                travelOutOffStock.SetActive(false);
                travelShopPanel.Init(travelItemList);
            }
        }
    }

    /// <summary>
    /// Unlike BackToHome, this routes the scene change through the tutorial manager while the
    /// tutorial is incomplete.
    /// </summary>
    void OnClickBackButton(GameObject button)
    {
        ShowSceneFader(true, delegate
        {
            if (!Main.GameManager.player.isTutorialComplete)
            {
                Main.TutorialManager.ChangeScene(GameManager.Scene.Home);
            }
            else
            {
                Main.GameManager.ChangeScene(GameManager.Scene.Home);
            }
        });
    }

    /*
     *  Switch the panel based on the selected tab
     */
    public void ClickTab(GameObject selected = null)
    {
        // Clicking the already selected button returns without refetching. A null argument keeps
        // selectedBtn, highlights it again and runs its case; Start, GetSecretUnlockData and
        // ClickGachaPanel rely on this after presetting selectedBtn. A new button un-highlights
        // the old one and becomes selectedBtn.
        previousTab     =   type;
        if (this.selectedBtn == selected)
        {
            return;
        }
        else
        {
            if (selected.IsNull())
            {
                selectedBtn.GetComponent<StanceButton> ().Stance (true);
            }
            else
            {
                selectedBtn.GetComponent<StanceButton> ().Stance (false);
                selected.GetComponent<StanceButton> ().Stance (true);
                this.selectedBtn = selected;
            }
        }
        // The switch matches on the GameObject's name, so renaming a button in the scene silently
        // stops its tab from switching.
        switch (selectedBtn.name)
        {
            case "TravelButton":
                secretShopPanel.gameObject.SetActive(false);
                travelShopPanel.gameObject.SetActive(true);
                gachaShopPanel.gameObject.SetActive(false);

                currentPanel        =   travelShopPanel.gameObject;
                merchantCharacter.PlayMovieLabel("Gacha");
                this.type           =   ShopType.Travel;
                GetShopData();
                break;
            case "SecretButton":
                secretShopPanel.gameObject.SetActive(true);
                travelShopPanel.gameObject.SetActive(false);
                gachaShopPanel.gameObject.SetActive(false);

                currentPanel        =   secretShopPanel.gameObject;
                merchantCharacter.PlayMovieLabel("Travel");
                type                =   ShopType.Secret;
                GetShopData();
                break;
            case "GachaButton":
                secretShopPanel.gameObject.SetActive(false);
                travelShopPanel.gameObject.SetActive(false);
                gachaShopPanel.gameObject.SetActive(true);

                merchantCharacter.PlayMovieLabel("Secret");                         // Names are reversed I know
                // The gacha tab fetches no shop data. Instead it scrolls the gacha list back after
                // a 0.1 s delay.
                StartCoroutine(SpringGachaDelay(0.1f));
                type                =   ShopType.Gacha;
                break;
        }
    }

    /// <summary>
    /// After the delay, the scrollbar value drops by each frame's deltaTime, starting from its
    /// current value, until it reaches zero. The scroll view is reset every frame. For example, a
    /// value of 0.5 at 60 fps takes about 30 frames.
    /// </summary>
    IEnumerator SpringGachaDelay(float deley)
    {
        yield return new WaitForSeconds(deley);
        UIScrollBar scrollbar = gachaShopPanel.spring.gameObject.GetComponent<UIScrollBar>();
        float time = scrollbar.value;
        while(time > 0)
        {
            time    -=  Time.deltaTime;
            scrollbar.value   =   time;
            yield return new WaitForEndOfFrame();
            gachaShopPanel.spring.gameObject.GetComponent<UIScrollView> ().ResetPosition ();
        }
    }

    /// <summary>
    /// The clicked button's parent is disabled while the popup is open. The end delegate enables it
    /// again on cancel or when the no-diamond dialog closes. The cost is the travel price for the
    /// Travel tab and the secret price for any other tab. The diamond check here is local; a server
    /// denial arrives as code 300 in GetShopData.
    /// </summary>
    public void RefreshClick(GameObject x)
    {
        GameObject                      parentPanel         =   x.transform.parent.gameObject;
        int                             cost                =   type == ShopType.Travel ? PGConstants.SHOP_REFRESH_DIAMOND_PRICE : PGConstants.SECRET_SHOP_REFRESH_DIAMOND_PRICE;

        MonoSingleton<GameObjectUtil>.Instance.ActiveOrDisableButton(parentPanel, false);
        AlertDialog.AnimateFinishedDelegate     end                 =   delegate
        {
            MonoSingleton<GameObjectUtil>.Instance.ActiveOrDisableButton(parentPanel, true);
        };
        AlertDialog.ShowYesNoPopup    (Localization.Get("system_button_refresh"), string.Format(Localization.Get("dialog_shop_refresh"), cost.ToString()), delegate
        {
            if ((int)Main.GameManager.player.playerDiamond >= cost)                 // Deduct amount of diamonds and refresh pool
            {
                // Old thumbnails are destroyed and the panel is switched off and on again before
                // the refetch. Passing type as the refresh shop, instead of ShopType.None, marks
                // the fetch as a paid refresh.
                var     itemList        =   MonoSingleton<GameObjectUtil>.Instance.FindChildGameObject(currentPanel.gameObject, "Grid");
                MonoSingleton<GameObjectUtil>.Instance.DestroyAllChildren(itemList);
                currentPanel.SetActive(false);
                currentPanel.SetActive(true);
                GetShopData(type, false);
                MonoSingleton<GameObjectUtil>.Instance.ActiveOrDisableButton(parentPanel, true);
            }
            else
            {
				// Shows the required amount next to the player's current diamonds.
				PurchaseAlertDialog.Show(AlertDialog.DialogType.NoDiamond, new List<object>() { cost.ToCurrency(), ((int)Main.GameManager.player.playerDiamond).ToCurrency()}, end, end);
            }
        },
            end);
    }

    /// <summary>
    /// Called by ShopPanel when an ad finishes. It fetches the given shop with the ad flag set.
    /// </summary>
    public void AdsWatch(ShopType shopType)
    {
        GetShopData(shopType, true);
    }

    /// <summary>
    /// Only logs, and only when vungleTravelCdEndTime equals currentTime exactly. It changes no
    /// state.
    /// </summary>
    public void SetVungleTimeStamp(DateTime currentTime)
    {
        DateTime    timeStamp           =   Main.GameManager.player.freeGacha.GetTimeStamp(GachaType.Magic);
        TimeSpan    result              =   this.vungleTravelCdEndTime - currentTime;
        if (result == TimeSpan.Zero)
        {
            Debug.Log("SET TEXT");
        }
    }

    // From API get, to ClientList
    void PassData
        (
            ShopType 
            type, 
            List
            <
                ShopTravelSecretData
            >
            dataApiList
        )
    {
        // A null list leaves the stored list as it was. For Travel or Secret, the old list is
        // emptied and replaced with a new one, and null entries are skipped while copying. Any
        // other type resets nothing and adds nothing.
        if (dataApiList.IsNull())
        {
            return;     // no data. nothing to do here
        }

        if (type == ShopType.Travel)
        {
            if (travelItemList.IsNotNull())
            {
                travelItemList.Clear();
            }
            travelItemList          =   new List
            <
                ShopTravelSecretData
            >
            ();
        } 
        else if (type == ShopType.Secret)
        {
            if (secretItemList.IsNotNull())
            {
                secretItemList.Clear();
            }
            secretItemList          =    new List
            <
                ShopTravelSecretData
            >
            ();
        }
        foreach (var item in dataApiList)
        {
            if (item.IsNull() || item.IsNull())
            {
                continue;
            }
            switch (type)
            {
                case ShopType.Travel:
                    travelItemList.Add(item);
                    break;
                case ShopType.Secret:
                    secretItemList.Add(item);
                    break;
                default:
                    break;
            }
        }
    }

    /// <summary>
    /// Choosing yes with enough diamonds starts the unlock request; otherwise the no-diamond dialog
    /// appears. Choosing no goes back to travel if previousTab is Travel, and to gacha in every
    /// other case.
    /// </summary>
    public void UnlockingSecretShop()
    {
        AlertDialog.ShowYesNoPopup(Localization.Get("shop_secret"), string.Format(Localization.Get("dialog_shop_buy"), "Secret Shop", PGConstants.SECRET_SHOP_UNLOCK_DIAMOND_PRICE + " " + Localization.Get("system_currency_diamond")), delegate
        {
            if ((int)Main.GameManager.player.playerDiamond >= PGConstants.SECRET_SHOP_UNLOCK_DIAMOND_PRICE)
            {
                GetSecretUnlockData();
            }
            else
            {
                PurchaseAlertDialog.Show(AlertDialog.DialogType.NoDiamond, new List<object>(){ PGConstants.SECRET_SHOP_UNLOCK_DIAMOND_PRICE.ToCurrency(), ((int)Main.GameManager.player.playerDiamond).ToCurrency()}, null, null);
            }
        },
        delegate
        {
            ClickTab(this.previousTab == ShopType.Travel ? TravelBtn : GachaBtn);
        }
        );
    }

    /// <summary>
    /// On success, the player is updated from the unlock data and the secret tab is preset.
    /// ClickTab then opens it and fetches its items. On failure, the shared helper handles known
    /// codes with a confirm dialog; if it does not handle the code, a yes/no dialog appears. Either
    /// dialog's retry sends the same request again.
    /// </summary>
    public void GetSecretUnlockData()
    {
        MonoSingleton<ShopAPI>.Instance.SecretUnlock(delegate(int code, string message, SecretShopUnlockData secretData)
        {
            if (API_Code.CodeIsSuccess(code)) 
            {
				/*	APPS FLYER EVENT / ANALYTICCS	*/
				AppsFlyerEventUtil.AFSpentCredits(100f, "Secert_shop_Unlock", string.Empty);
				Main.AnalyticManager.Send(AnalyticCategory.Shop, AnalyticAction.Unlock_Secret, string.Empty);

                Main.GameManager.player.UpdatePlayer(secretData);
                currentPanel    = secretShopPanel.gameObject;
                selectedBtn     = SecretBtn;
                type            = ShopType.Secret;
                ClickTab();
            }
            else 
            {
                AlertDialog.AnimateFinishedDelegate     retryButtonAction   =   delegate 
    			{
    				GetSecretUnlockData();
    			};

                Action                                  handleFunc          =   delegate
    			{
    				APIAlertDialog.ShowWithConfirmButtonAction(code, message, retryButtonAction);
    			};

    			var result                                                      =   MonoSingleton<CheckDefaultAPIHelper>.Instance.CheckAndHandleDefaultSyncAPICode(code, message, handleFunc);
    			if (!result)
    				APIAlertDialog.ShowWithYesNoButtonAction(code, message, retryButtonAction);
            }
        });
    }

    /// <summary>
    /// Assigning, not adding, the tick handlers means repeated fetches leave exactly one
    /// UpdateTimeSpan hooked to each delegate.
    /// </summary>
    public void UpdatePlayer(ShopDataResult result)
    {
        MonoInstance<ShopTimeManager>.Instance.updateTravelTime    =   UpdateTimeSpan;
        MonoInstance<ShopTimeManager>.Instance.updateSecretTime    =   UpdateTimeSpan;
        Main.GameManager.player.UpdatePlayer(result);
        MonoInstance<StatusBar>.Instance.UpdateStatusBarFromPlayer();
    }

    /// <summary>
    /// Each panel compares its own cooldown end with the tick time. For example, an end of 12:00:30
    /// at 12:00:00 gives 30 s remaining.
    /// </summary>
    public void UpdateTimeSpan(DateTime currentTime)
    {
        travelShopPanel.UpdateTimeSpan(vungleTravelCdEndTime, currentTime);
        secretShopPanel.UpdateTimeSpan(vungleSecretCdEndTime, currentTime);
    }

    // Data from API
    public void GetShopData(ShopType shopTypeRefresh = ShopType.None, bool isVungleRefresh = false)
    {
        // Tab switches call this with ShopType.None and false. RefreshClick passes the tab's type,
        // and AdsWatch sets the ad flag. Every call creates a new loader, and AfterLoadItem stops
        // it when the callback runs.
        apiLoad             =   new APILoadingDialog();
        apiLoad.StartAPILoading();
        MonoSingleton<ShopAPI>.Instance.Data(shopTypeRefresh, isVungleRefresh, delegate(int code, string message, ShopDataResult result)
        {
            if (API_Code.CodeIsSuccess(code)) 
            {
				// Analytics record only paid refreshes, not plain fetches.
				if (shopTypeRefresh == ShopType.Travel)
				{
					Main.AnalyticManager.Send(AnalyticCategory.Shop, AnalyticAction.Refresh_Traveler, string.Empty);
				}
				else if (shopTypeRefresh == ShopType.Secret)
				{
					Main.AnalyticManager.Send(AnalyticCategory.Shop, AnalyticAction.Refresh_Secret, string.Empty);
				}

                // The cooldowns are stored before UpdatePlayer hooks the tick handlers, so the
                // first tick already uses the new end times.
                vungleTravelCdEndTime   =   result.vungleTravelTimeStamp;
                vungleSecretCdEndTime   =   result.vungleSecretTimeStamp;
                UpdatePlayer(result);
                PassData(ShopType.Travel, result.travelData);
                PassData(ShopType.Secret, result.secretData);
            }
            else if (code == 300)                                       // DENY BECAUSE OF DIA
            {
                this.apiLoad.StopAPILoading();
                // The required amount shown is SHOP_REFRESH_DIAMOND_PRICE.
                PurchaseAlertDialog.Show(AlertDialog.DialogType.NoDiamond, new List<object>(){ PGConstants.SHOP_REFRESH_DIAMOND_PRICE.ToCurrency(), ((int)Main.GameManager.player.playerDiamond).ToCurrency()}, null, null);
            }
            else                                                        // ERROR for whatever reason
            {
                this.apiLoad.StopAPILoading();
                AlertDialog.AnimateFinishedDelegate    retryButtonAction = delegate 
                {
                    // The retry calls GetShopData with its defaults, which makes it a plain fetch
                    // with ShopType.None.
                    GetShopData();
                };

                Action handleFunc                                        = delegate
                {
                    APIAlertDialog.ShowWithConfirmButtonAction(code, message, retryButtonAction);
                };

                var handled                                              = MonoSingleton<CheckDefaultAPIHelper>.Instance.CheckAndHandleDefaultSyncAPICode(code, message, handleFunc);
                if (!handled)
                    APIAlertDialog.ShowWithYesNoButtonAction(code, message, retryButtonAction);
            }

            // Because this runs on every outcome, the stored lists are redrawn even after an
            // error.
            AfterLoadItem();
        });
    }

    // TUTORIAL SHIZ

    public bool OnSequenceDonePartial(string key, int currentSequence, TutorialEventLists.SequenceType currentSequenceType)
    {
        // Handles tutorial steps by key. It returns false for "Shop_2.5", "Shop_3.5", "Shop_6.5",
        // "Shop_8.5", "Shop_10" and "OpenGacha_Save", and true for every other key, including
        // unknown ones.
        print("Current SEQUENCE :: " + currentSequence);
        print("Current SEQUENCE KEY :: " + key);
        switch (key)
        {
            case "Shop_0":                                                              // Point to Gacha button
                Main.TutorialManager.SetPositionOfPointer(GachaBtn.transform.position, false, TutorialEventLists.PointerAction.Hold, true, true);
                break;
            case "Shop_1":                                                              //  Go to gacha panel
                ClickGachaPanel();
                break;
            case "Shop_2":                                                              // Point to run btn
                Main.TutorialManager.SetPositionOfPointer(gachaShopPanel.pet1Btn.transform.position, false, TutorialEventLists.PointerAction.Hold, true, true);
                break;
            case "Shop_2.5":                                                           // Show gacha caution tutorial
                // Returns false here because the caution dialog's OK button calls NextSequence
                // itself.
                OpenGachaTutorialDialog();
                return(false);
            case "Shop_3":                                                              // Run gacha button
                gachaShopPanel.RunGacha(gachaShopPanel.pet1Btn.GetComponent<GachaButton>());
                break;
            case "Shop_3.5":
                return(false);
            case "Shop_4":
                gachaShopPanel.BackgroundClick(null);
                break;
            case "Shop_5":
                gachaShopPanel.BackgroundClick(null);
                Main.TutorialManager.SetPositionOfPointer(gachaShopPanel.silver1Btn.transform.position, false, TutorialEventLists.PointerAction.Hold, true, true);
                break;
            case "Shop_6":
                gachaShopPanel.RunGacha(gachaShopPanel.silver1Btn.GetComponent<GachaButton>());
                break;
            case "Shop_6.5":
                return(false);
            case "Shop_7":
                gachaShopPanel.BackgroundClick(null);
                Main.TutorialManager.SetPositionOfPointer(gachaShopPanel.gold1Btn.transform.position, false, TutorialEventLists.PointerAction.Hold, true, true);
                break;
            case "Shop_8":
                gachaShopPanel.RunGacha(gachaShopPanel.gold1Btn.GetComponent<GachaButton>());
                break;
            case "Shop_8.5":
                return(false);
            case "Shop_9":
                gachaShopPanel.BackgroundClick(null);
                Main.TutorialManager.SetPositionOfPointer(MonoInstance<CameraUtil>.Instance.GetPivotCenterOfObjectFromOtherPivot(MonoInstance<StatusBar>.Instance.backButton.gameObject, CameraUtil.Pivot.Left), false, TutorialEventLists.PointerAction.Hold, true, true);
                break;
            case "Shop_10":
                // Goes through the scene instance, which differs from this object only if more
                // than one controller exists.
                MonoInstance<ShopController>.Instance.OnClickBackButton(null);
                return(false);
            case "OpenGacha_Save":
                return(false);
        }
        return(true);
    }

    /// <summary>
    /// The travel button is un-highlighted by hand, because ClickTab with no argument only
    /// highlights selectedBtn and never clears the previous button.
    /// </summary>
    void ClickGachaPanel()
    {
        currentPanel    =   gachaShopPanel.gameObject;
        TravelBtn.GetComponent<StanceButton>().Stance(false);
        selectedBtn     =   GachaBtn;
        type            =   ShopType.Gacha;
        ClickTab();
    }

    /// <summary>
    /// Loads the caution prefab from Resources and places it under the UI root. Its OK handler is
    /// assigned, not added, so it advances the tutorial and destroys the dialog exactly once per
    /// dialog.
    /// </summary>
    void OpenGachaTutorialDialog()
    {
        GameObject cautionDialog    =   Resources.Load("Prefabs/GachaCautionTutorial") as GameObject;
        GameObject caution          =   MonoSingleton<GameObjectUtil>.Instance.AddChild(MonoInstance<CameraUtil>.Instance.GetUIRoot(), cautionDialog);
        GameObject okBtn            =   MonoSingleton<GameObjectUtil>.Instance.FindChildGameObject(caution, "AcceptButton");
        UIEventListener.Get(okBtn).onClick  =   delegate(GameObject go)
        {
            Main.TutorialManager.NextSequence();
            Destroy(caution);
        };
    }
}
