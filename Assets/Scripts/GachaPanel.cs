/*
 * Runs the shop's gacha screen. A button click goes to RunGacha, which prices the draw with the
 * event discount, checks the free timer or the player's funds, and may ask for confirmation before
 * GetItemFromAPI sends the purchase. A successful reply stores the drawn items and a snapshot of
 * the player's guardians. PlayGachaAnimation then fades the chest, SetupAndDraw builds hidden
 * thumbnails one per frame, and SetDimLight reveals them in turn, pausing while a guardian
 * level-up dialog is open. isGachaReady blocks new draws from the start of RunGacha until a
 * cancel, an error dialog or the end of the chest fade resets it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;

public class GachaPanel : MonoBehaviour
{
  private const float GACHA_API_DELAY_TO_DRAW = 0.3f;

  /// <summary>
  /// Alpha given to the chest and its highlight once the fade tween has finished.
  /// </summary>
  private const float defaultAlpha = .01f;

  /// <summary>
  /// Passed to TweenAlpha.Begin as the duration, so the chest fade lasts 2 seconds whatever the
  /// name suggests.
  /// </summary>
  private const float alphaPerSec = 2f;

  /// <summary>
  /// Gate checked by OnGachaButtonClick. RunGacha clears it, and only SetGachaReady sets it again,
  /// so a draw whose API call or dialog never returns keeps every button blocked.
  /// </summary>
  private bool isGachaReady = true;

  public GameObject gachaItem;

  public GameObject petItem;

  public GameObject popup;

  public GameObject grid;

  public GameObject lightfx_Pet;

  public GameObject gotLabel;

  public GameObject backGround;

  public GameObject buttonHolder;

  public GameObject buyAgainButton;

  public GameObject chestlight;

  public GameObject chestlightP;

  public GameObject rainbowEfx;

  public GameObject footerPanel;

  public EffectGet fxGet;

  public UILabel goldLabel;

  public UILabel silverLabel;

  public UILabel goldFreeLabel;

  public UILabel silverFreeLabel;

  public UILabel ticketLabel;

  public UILabel buyAgainLabel;

  public UILabel buyAgainCost;

  public GameObject silver1Btn;

  public GameObject silver10Btn;

  public GameObject gold1Btn;

  public GameObject gold10Btn;

  public GameObject pet1Btn;

  public GameObject pet10Btn;

  public GameObject mystic1Btn;

  public GameObject mystic10Btn;

  public UI2DSprite buyAgainCurrency;

  public UILabel magicCost1;

  public UILabel magicCost10;

  public UILabel goldCost1;

  public UILabel goldCost10;

  public UILabel petCost1;

  public UILabel petCost10;

  public UILabel mysticCost1;

  public UILabel mysticCost10;

  public TimeSpan remainingTime;

  public SpringPanel spring;

  private DateTime goldTimeStamp;

  private DateTime magicTimeStamp;

  private TimeSpan goldRemainTime;

  private TimeSpan silverRemainTime;

  private DateTime silverEndTime;

  private DateTime goldEndTime;

  private int rnd;

  private bool isAnimated;

  /// <summary>
  /// Filled by the purchase callback in GetItemFromAPI and read by SetupAndDraw to build one
  /// thumbnail per drawn item.
  /// </summary>
  private List<ItemInventory> itemdataList;

  /// <summary>
  /// Thumbnails in draw order, created inactive by SetItemAndEquipmentIcon or SetPetIcon and
  /// revealed one by one in SetDimLight.
  /// </summary>
  private List<GameObject> thumbList;

  private APILoadingDialog loadApi;

  /// <summary>
  /// The last button used. SetGachaAgain prices the "buy again" button from it, and BuyGachaAgain
  /// replays it.
  /// </summary>
  public GachaButton selectedGachaButton;

  public GameObject goldArrow;

  public GameObject silverArrow;

  /// <summary>
  /// Set while a guardian level-up dialog is open. SetDimLight polls it to hold back the next
  /// thumbnail until the dialog's close callback clears it.
  /// </summary>
  public bool isLevelUpDialog;

  /// <summary>
  /// The guardians list from the purchase reply. SetDimLight compares it with the pre-purchase
  /// snapshot to detect level changes.
  /// </summary>
  private List<Guardians> guardianListFromAPI;

  /// <summary>
  /// Snapshot of the player's guardians taken in the purchase callback before
  /// UpdateItemResultToPlayer runs. CheckGuardianDifferent raises its levels as dialogs are shown.
  /// </summary>
  private List<Guardians> tempPlayerGuardian;

  // Use this for initialization
  private void Start()
  {
    // All eight buttons share one handler. Each button's GachaButton component supplies the type
    // and draw count.
    UIEventListener.Get(silver1Btn).onClick += OnGachaButtonClick;
    UIEventListener.Get(silver10Btn).onClick += OnGachaButtonClick;
    UIEventListener.Get(gold1Btn).onClick += OnGachaButtonClick;
    UIEventListener.Get(gold10Btn).onClick += OnGachaButtonClick;
    UIEventListener.Get(pet1Btn).onClick += OnGachaButtonClick;
    UIEventListener.Get(pet10Btn).onClick += OnGachaButtonClick;
    UIEventListener.Get(mystic1Btn).onClick += OnGachaButtonClick;
    UIEventListener.Get(mystic10Btn).onClick += OnGachaButtonClick;

    // Both free-timer refreshers run on every updateGachaTime tick, so the countdown labels and
    // "free" state follow the clock.
    MonoInstance<ShopTimeManager>.Instance.updateGachaTime += SetFreeGold;
    MonoInstance<ShopTimeManager>.Instance.updateGachaTime += SetFreeSilver;

    SetGachaLabel();
    SetPlayerTicketValue();
  }

  /// <summary>
  /// Fills both price labels for each gacha type, with the discount applied. The 10-draw price is
  /// ten single prices discounted as one sum, not ten discounted prices.
  /// </summary>
  private void SetGachaLabel()
  {
    magicCost1.text = GetGachaDiscontValue(PGConstants.MAGIC_GACHA_PURCHASE_PRICE).ToCurrency();
    magicCost10.text = GetGachaDiscontValue(PGConstants.MAGIC_GACHA_PURCHASE_PRICE * 10).ToCurrency();
    goldCost1.text = GetGachaDiscontValue(PGConstants.GOLD_GACHA_PURCHASE_PRICE).ToCurrency();
    goldCost10.text = GetGachaDiscontValue(PGConstants.GOLD_GACHA_PURCHASE_PRICE * 10).ToCurrency();

    petCost1.text = GetGachaDiscontValue(PGConstants.SOULSTONE_GACHA_PURCHASE_PRICE).ToCurrency();
    petCost10.text = GetGachaDiscontValue(PGConstants.SOULSTONE_GACHA_PURCHASE_PRICE * 10).ToCurrency();

    mysticCost1.text = GetGachaDiscontValue(PGConstants.MYSTIC_GACHA_PURCHASE_PRICE).ToCurrency();
    mysticCost10.text = GetGachaDiscontValue(PGConstants.MYSTIC_GACHA_PURCHASE_PRICE * 10).ToCurrency();
  }

  /// <summary>
  /// Subtracts the discount rounded up, so rounding favours the player. For example, with
  /// gachaDiscount 0.25 a price of 10 gives ceil(2.5) = 3 off, so 7. A discount of 0 leaves the
  /// price unchanged.
  /// </summary>
  public int GetGachaDiscontValue(int value)
  {
    return value - Mathf.CeilToInt(value * Singleton<EventContainer>.Instance.gachaDiscount);
  }

  public void OnGachaButtonClick(GameObject obj)
  {
    // Draws are blocked during the tutorial and while a previous draw is still in progress.
    if (isGachaReady && Main.GameManager.player.isTutorialComplete == true)
    {
      GachaButton gacha = obj.GetComponent<GachaButton>();
      RunGacha(gacha);
    }
  }


  public void RunGacha(GachaButton gacha)
  {

    // Cleared first, and every branch below either reaches GetItemFromAPI or shows a dialog whose
    // cancel path calls SetGachaReady.
    isGachaReady = false;
    selectedGachaButton = gacha;
    int cost = 0;
    bool free = false;
    // Only Gold and Magic can be free, and only once their countdown has reached zero or below.
    free = IsFreeToOpen(gacha.gachaType);

    int playerFund = 0;
    string playerCurrencyString = string.Empty;

    string availablePurchaseTxtKey = string.Empty;

    switch (gacha.gachaType)
    {
    case GachaType.Magic:
      cost = gacha.value * PGConstants.MAGIC_GACHA_PURCHASE_PRICE;
      playerFund = Main.GameManager.player.playerCoin;
      playerCurrencyString = "system_currency_coin";
      availablePurchaseTxtKey = "gacha_type_gold";
      break;
    case GachaType.Gold:
      cost = gacha.value * PGConstants.GOLD_GACHA_PURCHASE_PRICE;
      playerFund = Main.GameManager.player.playerDiamond;
      playerCurrencyString = "system_currency_diamond";
      availablePurchaseTxtKey = "gacha_type_magic";
      break;
    case GachaType.Guardian:
      cost = gacha.value * PGConstants.SOULSTONE_GACHA_PURCHASE_PRICE;
      playerFund = Main.GameManager.player.playerDiamond;
      playerCurrencyString = "system_currency_diamond";
      availablePurchaseTxtKey = "gacha_type_pet";

      break;
    case GachaType.Mystic:
      cost = gacha.value * PGConstants.MYSTIC_GACHA_PURCHASE_PRICE;
      playerFund = Main.GameManager.player.playerTicket;
      playerCurrencyString = "system_currency_ticket";
      availablePurchaseTxtKey = "gacha_type_mystic";
      break;
    }

    // The same discount is applied again in GetItemFromAPI and SetGachaAgain, so these three
    // prices stay in step.
    cost = GetGachaDiscontValue(cost);

    // The free path applies only to single draws. A free 10-draw is charged like any other.
    if (free && gacha.value == 1)
    {
      GetItemFromAPI(gacha.gachaType, gacha.value, true);
    }
    else if(playerFund >= cost)
    {
      // Reachable only when RunGacha is called directly, because OnGachaButtonClick rejects
      // incomplete tutorials. This branch deducts the cost locally with no confirmation. Magic
      // spends coins, Mystic spends tickets, and Gold or Guardian spend diamonds.
      if (Main.GameManager.player.isTutorialComplete == false)
      {
        if (gacha.gachaType == GachaType.Magic)
        {
          Main.GameManager.player.playerCoin -= cost;
        }
        else if (gacha.gachaType == GachaType.Mystic)
        {
          Main.GameManager.player.playerTicket -= cost;
          SetPlayerTicketValue();
        }
        else
        {
          Main.GameManager.player.playerDiamond -= cost;
        }

        AppsFlyerEventUtil.AFSpentCredits(cost, "Training_boost", string.Empty);

        StatusBar.Instance.UpdateStatusBarFromPlayer();
        GetItemFromAPI(gacha.gachaType, gacha.value);
      }
      else
      {
        // After the tutorial nothing is deducted here. The confirmed request goes to the API, and
        // the reply updates the player through UpdateItemResultToPlayer. Declining the dialog
        // re-enables the buttons.
        AlertDialog.ShowYesNoPopup(
          Localization.Get("in_app_purchase_confirm_title"),
          string.Format(Localization.Get("dialog_shop_buy"), Localization.Get(availablePurchaseTxtKey), cost.ToCurrency() + " " + Localization.Get(playerCurrencyString)),
          () =>
          {
            AppsFlyerEventUtil.AFSpentCredits(cost, "Training_boost", string.Empty);
            StatusBar.Instance.UpdateStatusBarFromPlayer();
            GetItemFromAPI(gacha.gachaType, gacha.value);
          },
          SetGachaReady);
      }
    }
    else
    {
      // With too little funds, Magic shows the NoCoin purchase dialog, Gold and Guardian show
      // NoDiamond, and Mystic only shows a caution popup. Each path ends in SetGachaReady.
      if (gacha.gachaType != GachaType.Mystic)
      {
        AlertDialog.DialogType dialogType = (gacha.gachaType == GachaType.Magic) ? AlertDialog.DialogType.NoCoin: AlertDialog.DialogType.NoDiamond;
        PurchaseAlertDialog.Show(dialogType, new List<object>() { cost.ToCurrency(), playerFund.ToCurrency() },
          () =>
          {
            StatusBar.Instance.UpdateStatusBarFromPlayer();
            this.SetGachaReady();
          }, SetGachaReady);
      }
      else
      {
        AlertDialog.ShowCautionPopup(Localization.Get("dialog_no_ticket"), string.Format(Localization.Get("dialog_no_ticket_detail"), cost.ToCurrency(), playerFund.ToCurrency()), SetGachaReady);
      }
    }
  }

  /// <summary>
  /// Coroutine started once the loading dialog closes. It picks the chest child by type, fades it
  /// out, and leaves the rest of the sequence to the tween's finished callback.
  /// </summary>
  private IEnumerator PlayGachaAnimation(GachaType type, int value)
  {
    popup.SetActive(true);
    footerPanel.SetActive(false);
    string chestname = "ChestSilver";
    switch (type)
    {
    case GachaType.Magic:
      chestname = "ChestSilver";
      break;
    case GachaType.Gold:
      chestname = "ChestGold";
      break;
    case GachaType.Guardian:
      chestname = "ChestPet";
      break;
    case GachaType.Mystic:
      chestname = "ChestMystic";
      break;
    }


    rainbowEfx.SetActive(true);
    Main.SoundManager.PlaySFXFromEnum(SoundManager.SfxName.SkillCharge);
    GameObject chest = MonoSingleton<GameObjectUtil>.Instance.FindChildGameObject(popup, chestname);
    // Guardian draws use a separate highlight object from the other three chest types.
    GameObject chestHightLight = (type == GachaType.Guardian ? chestlightP : chestlight);
    chest.GetComponent<UI2DSprite>().alpha = 1f;
    chestHightLight.SetActive(true);
    TweenAlpha alphaTween = TweenAlpha.Begin(chest, alphaPerSec, 0f);

    // Runs when the fade ends. It marks the popup as animated, so BackgroundClick may close it,
    // starts building thumbnails, and re-enables the gacha buttons. New draws are therefore
    // accepted while thumbnails are still being revealed.
    var fadingComplete = new EventDelegate(() =>
    {
      rainbowEfx.SetActive(false);
      fxGet.SetGetEffect();
      chest.GetComponent<UI2DSprite>().alpha = defaultAlpha;
      chestHightLight.GetComponent<UI2DSprite>().alpha = defaultAlpha;
      isAnimated = true;
      StartCoroutine(SetupAndDraw(type, value));
      grid.GetComponent<UIGrid>().enabled = true;
      chestHightLight.GetComponent<UI2DSprite>().alpha = 1f;
      chestHightLight.SetActive(false);
      grid.GetComponent<UIGrid>().enabled = true;
      SetGachaReady();
    })
    {
      // oneShot removes the delegate after it fires, so a reused tween does not start a second
      // SetupAndDraw.
      oneShot = true
    };
    alphaTween.AddOnFinished(fadingComplete);
    gotLabel.SetActive(true);

    // Holds the coroutine until the finished callback sets isAnimated, then waits one more second.
    while(isAnimated == false)
      yield return null;

    yield return new WaitForSeconds(1f);
  }

  /// <summary>
  /// Turns the popup panel back on, then shows each thumbnail, starts its Boarder 1 fade and waits
  /// 0.1 s. For guardian thumbnails it checks for a level change. Each step waits at least 0.1 s,
  /// and longer while a level-up dialog is open. When all are shown it advances the tutorial if one
  /// is active, waits 1 s, restores the footer and prepares the buy-again button.
  /// </summary>
  private IEnumerator SetDimLight()
  {
    popup.GetComponent<UIPanel>().enabled = true;
    foreach (GameObject obj in thumbList)
    {
      obj.SetActive(true);
      GameObject dimWhite = MonoSingleton<GameObjectUtil>.Instance.FindChildGameObject(obj, "Boarder 1");

      dimWhite.GetComponent<TweenAlpha>().enabled = true;

      yield return new WaitForSeconds(.1f);

      // Only SetPetIcon adds a GachaThumb, so only guardian draws are compared. The snapshot and
      // the API list are both searched by the thumbnail's refId.
      if (obj.GetComponent<GachaThumb>().IsNotNull())
      {
        GachaThumb thumb = obj.GetComponent<GachaThumb>();
        Guardians playerGd = tempPlayerGuardian.Find(delegate (Guardians x) { return x.refID == thumb.refId; });
        Guardians APIGd = guardianListFromAPI.Find(delegate (Guardians x) { return x.refID == thumb.refId; });

        CheckGuardianDifferent(playerGd, APIGd);
      }
      do
      {
        yield return new WaitForSeconds(0.1f);
      } while (isLevelUpDialog == true);
    }
    if(Main.TutorialManager.IsValidTutorialState())
    {
      Main.TutorialManager.NextSequence();
    }
    yield return new WaitForSeconds(1f);
    footerPanel.SetActive(true);
    SetGachaAgain();
  }


  /// <summary>
  /// Keeps the popup panel disabled while it adds one thumbnail per item, yielding a frame after
  /// each, then lets the grid lay them out and hands over to SetDimLight.
  /// </summary>
  private IEnumerator SetupAndDraw(GachaType type, int value)
  {
    popup.GetComponent<UIPanel>().enabled = false;
    thumbList = new List<GameObject>();
    foreach (ItemInventory myitemData in itemdataList)
    {
      if (type == GachaType.Guardian)
      {
        // Multi-draws pass removeTween = true, so their thumbnails skip the slide-in and get a
        // short delayed border fade instead.
        SetPetIcon((SoulStone)myitemData, ((value == 1) == false));
      }
      else
      {
        SetItemAndEquipmentIcon(myitemData, ((value == 1) == false));
      }
      yield return new WaitForEndOfFrame();
    }
    grid.GetComponent<UIGrid>().enabled = true;
    StartCoroutine(SetDimLight());
  }

  /// <summary>
  /// Instantiates the item template under the grid and picks the icon and border by category.
  /// Equipment icons use path plus "_" plus the category name. Any category not listed keeps the
  /// template's sprites.
  /// </summary>
  private void SetItemAndEquipmentIcon(ItemInventory myitemData, bool removeTween)
  {
    GameObject thumb = MonoSingleton<GameObjectUtil>.Instance.AddChild(grid, gachaItem);
    GameObject boarder = MonoSingleton<GameObjectUtil>.Instance.FindChildGameObject(thumb, "Boarder");
    switch (myitemData.catagory)
    {
    case ItemInventory.Catagory.Weapon:
    case ItemInventory.Catagory.Shield:
    case ItemInventory.Catagory.Helm:
    case ItemInventory.Catagory.Suite:
      thumb.GetComponent<UI2DSprite>().sprite2D = MonoInstance<SpriteSheetUtil>.Instance.GetSpriteByName(myitemData.path + "_" + myitemData.catagory);
      boarder.GetComponent<UI2DSprite>().sprite2D = MonoInstance<SpriteSheetUtil>.Instance.GetSpriteByName("panel_equipment");
      break;
    case ItemInventory.Catagory.Etc:
      thumb.GetComponent<UI2DSprite>().sprite2D = MonoInstance<SpriteSheetUtil>.Instance.GetSpriteByName(myitemData.path);
      boarder.GetComponent<UI2DSprite>().sprite2D = MonoInstance<SpriteSheetUtil>.Instance.GetSpriteByName("panel_garbage");
      break;
    }
    // Adds star - 1 copies of the template's Star1 to StarGrid. A 3-star item gets two copies next
    // to the original. A star of 1 or less adds none.
    for (int i = 1; i < myitemData.star; i++)
    {
      MonoSingleton<GameObjectUtil>.Instance.AddChild(MonoSingleton<GameObjectUtil>.Instance.FindChildGameObject(thumb, "StarGrid"), MonoSingleton<GameObjectUtil>.Instance.FindChildGameObject(thumb, "Star1"));
    }
    if (removeTween)
    {
      // The Boarder 1 fade is disabled here and enabled again by SetDimLight when the thumbnail is
      // revealed. The 0.2 s delay staggers it after the thumbnail appears.
      Destroy(thumb.GetComponent<TweenPosition>());
      GameObject boarder1 = MonoSingleton<GameObjectUtil>.Instance.FindChildGameObject(thumb, "Boarder 1");
      boarder1.GetComponent<TweenAlpha>().delay = .2f;
      boarder1.GetComponent<TweenAlpha>().enabled = false;
    }
    ShopItemCaption tc = thumb.GetComponent<ShopItemCaption>();
    tc.Init(myitemData);
    thumbList.Add(thumb);
    // Created hidden. SetDimLight activates it in order.
    thumb.SetActive(false);

  }

  /// <summary>
  /// Builds a guardian thumbnail from the guardian model matched to the soul stone. It tags the
  /// thumbnail with a GachaThumb holding the stone's refId, so SetDimLight can find the guardian in
  /// both lists.
  /// </summary>
  private void SetPetIcon(SoulStone myitemData, bool removeTween)
  {
    Guardians guardian = Main.GuardianManager.modelContainer.GetGuardianBySoulStone(myitemData);
    GameObject petThumb = MonoSingleton<GameObjectUtil>.Instance.AddChild(grid, petItem);
    GachaThumb thumb = petThumb.AddComponent<GachaThumb>();
    thumb.type = GachaType.Guardian;
    thumb.refId = myitemData.refId;
    GameObject soulLbl = MonoSingleton<GameObjectUtil>.Instance.FindChildGameObject(MonoSingleton<GameObjectUtil>.Instance.FindChildGameObject(petThumb, "Soul"), "Label");
    for (int i = 1; i < guardian.star; i++)
    {
      MonoSingleton<GameObjectUtil>.Instance.AddChild(MonoSingleton<GameObjectUtil>.Instance.FindChildGameObject(petThumb, "StarGrid"), MonoSingleton<GameObjectUtil>.Instance.FindChildGameObject(petThumb, "Star1"));
    }
    GameObject icon = MonoSingleton<GameObjectUtil>.Instance.FindChildGameObject(petThumb, "PetIcon");
    icon.GetComponent<UI2DSprite>().sprite2D = MonoInstance<SpriteSheetUtil>.Instance.GetSpriteByName("icon_guardian_" + guardian.path.ToLower());
    // Shows the number of souls this stone grants, formatted as currency.
    soulLbl.GetComponent<UILabel>().text = myitemData.soul.ToCurrency();

    SoulStone petSoul = myitemData;
    petSoul.GetSoulStoneInformation();

    if (removeTween)
    {
      Destroy(petThumb.GetComponent<TweenPosition>());
      GameObject boarder1 = MonoSingleton<GameObjectUtil>.Instance.FindChildGameObject(petThumb, "Boarder 1");
      boarder1.GetComponent<TweenAlpha>().delay = .2f;
      boarder1.GetComponent<TweenAlpha>().enabled = false;
    }
    thumbList.Add(petThumb);
    petThumb.SetActive(false);
  }

  /// <summary>
  /// Labels the button with the type and count, for example "Gold x 10", and shows the same
  /// discounted price RunGacha would charge. It picks the currency icon and button sprite by type.
  /// </summary>
  public void SetGachaAgain()
  {
    buyAgainLabel.text = selectedGachaButton.gachaType + " x " + selectedGachaButton.value.ToCurrency();
    int cost = 0;
    switch (selectedGachaButton.gachaType)
    {
    case GachaType.Gold:
      buyAgainCurrency.sprite2D = MonoInstance<SpriteSheetUtil>.Instance.GetSpriteByName("icon_expend_gem");
      buyAgainButton.GetComponent<UI2DSprite>().sprite2D = MonoInstance<SpriteSheetUtil>.Instance.GetSpriteByName("button_diamond");
      cost = (selectedGachaButton.value * PGConstants.GOLD_GACHA_PURCHASE_PRICE);
      break;
    case GachaType.Guardian:
      buyAgainCurrency.sprite2D = MonoInstance<SpriteSheetUtil>.Instance.GetSpriteByName("icon_expend_gem");
      buyAgainButton.GetComponent<UI2DSprite>().sprite2D = MonoInstance<SpriteSheetUtil>.Instance.GetSpriteByName("button_diamond");
      cost = (selectedGachaButton.value * PGConstants.SOULSTONE_GACHA_PURCHASE_PRICE);
      break;
    case GachaType.Mystic:
      buyAgainCurrency.sprite2D = MonoInstance<SpriteSheetUtil>.Instance.GetSpriteByName("icon_ticket");
      buyAgainButton.GetComponent<UI2DSprite>().sprite2D = MonoInstance<SpriteSheetUtil>.Instance.GetSpriteByName("button_diamond");
      cost = (selectedGachaButton.value * PGConstants.MYSTIC_GACHA_PURCHASE_PRICE);
      break;
    case GachaType.Magic:
      buyAgainCurrency.sprite2D = MonoInstance<SpriteSheetUtil>.Instance.GetSpriteByName("icon_expend_gold");
      buyAgainButton.GetComponent<UI2DSprite>().sprite2D = MonoInstance<SpriteSheetUtil>.Instance.GetSpriteByName("button_buy_green");
      cost = (selectedGachaButton.value * PGConstants.MAGIC_GACHA_PURCHASE_PRICE);
      break;
    }

    cost = GetGachaDiscontValue(cost);

    buyAgainCost.text = cost.ToCurrency();
    // Hooked on every reveal. The background listener is destroyed in BackgroundClick, so each
    // popup gets a fresh background hook.
    UIEventListener.Get(buyAgainButton).onClick += BuyGachaAgain;
    UIEventListener.Get(backGround).onClick += BackgroundClick;
  }

  /// <summary>
  /// Closes the current popup first, then replays the last button through the normal click path, so
  /// the ready and tutorial checks still apply.
  /// </summary>
  public void BuyGachaAgain(GameObject go)
  {
    BackgroundClick(null);
    OnGachaButtonClick(selectedGachaButton.gameObject);
  }

  /// <summary>
  /// Ignored until the chest fade has finished. It then hides the popup, removes the background
  /// click listener and destroys all thumbnails, so the next draw starts with an empty grid.
  /// </summary>
  public void BackgroundClick(GameObject obj)
  {
    if (isAnimated)
    {
      gotLabel.SetActive(false);
      popup.SetActive(false);
      Destroy(backGround.GetComponent<UIEventListener>());
      MonoSingleton<GameObjectUtil>.Instance.DestroyAllChildren(grid);
      isAnimated = false;
    }
  }

  private void SetPlayerTicketValue()
  {
    ticketLabel.text = ((int)Main.GameManager.player.playerTicket).ToCurrency();
  }

  /// <summary>
  /// Once a countdown is at zero or below, the single-draw price turns into the localized "free"
  /// text with an arrow and the timer labels hidden. Otherwise it shows the discounted price and
  /// the timer. It does nothing if that button is missing.
  /// </summary>
  private void SetFreeLabel(GachaType type)
  {
    switch (type)
    {
    case GachaType.Gold:
      if (gold1Btn.IsNotNull())
      {
        if ((goldRemainTime.TotalSeconds <= 0) == true)
        {
          goldCost1.text = Localization.Get("shop_free");
          goldArrow.SetActive(true);
          goldFreeLabel.gameObject.SetActive(false);
          goldLabel.gameObject.SetActive(false);
        }
        else
        {
          goldCost1.text = GetGachaDiscontValue(PGConstants.GOLD_GACHA_PURCHASE_PRICE).ToCurrency();
          goldArrow.SetActive(false);
          goldFreeLabel.gameObject.SetActive(true);
          goldLabel.gameObject.SetActive(true);
        }
      }
      break;
    case GachaType.Magic:
      if (silver1Btn.IsNotNull())
      {
        if ((silverRemainTime.TotalSeconds <= 0) == true)
        {
          magicCost1.text = Localization.Get("shop_free");
          silverArrow.SetActive(true);
          silverFreeLabel.gameObject.SetActive(false);
          silverLabel.gameObject.SetActive(false);
        }
        else
        {
          magicCost1.text = GetGachaDiscontValue(PGConstants.MAGIC_GACHA_PURCHASE_PRICE).ToCurrency();
          silverArrow.SetActive(false);
          silverFreeLabel.gameObject.SetActive(true);
          silverLabel.gameObject.SetActive(true);
        }
      }
      break;
    }
  }


  /// <summary>
  /// Uses the remaining times last computed by SetFreeGold and SetFreeSilver, so it is only as
  /// current as the latest timer tick.
  /// </summary>
  private bool IsFreeToOpen(GachaType type)
  {
    switch (type)
    {
    case GachaType.Gold:
      return (goldRemainTime.TotalSeconds <= 0);
    case GachaType.Magic:
      return (silverRemainTime.TotalSeconds <= 0);
    default:
      return false;
    }
  }

  /// <summary>
  /// Called only after a successful free draw. It records the current time as the new start of that
  /// type's cooldown, schedules the local notification and clears the shop's free flag. Any type
  /// other than Gold takes the Magic path.
  /// </summary>
  private void SetTimeStamp(GachaType type)
  {
    Main.GameManager.player.freeGacha.SetTimeStamp(type, TimeManager.Now);
    if (type == GachaType.Gold)
    {
      Main.LocalnotificationManager.PushNotification(LocalnotificationManager.NotificationType.GoldGacha);
      Main.GameManager.player.playerNotification.playerFreeShop.freeGold = false;
    }
    else
    {
      Main.LocalnotificationManager.PushNotification(LocalnotificationManager.NotificationType.MagicGacha);
      Main.GameManager.player.playerNotification.playerFreeShop.freeMagic = false;
    }

    Main.NotificationManager.NotifyButtonToUpdate(NotificationManager.ButtonType.Shop);
  }


  /// <summary>
  /// End time = stored timestamp + FREE_MAGIC_GACHA_TIME seconds, and remaining = end -
  /// currentTime. If the constant were 600 and the stamp 10:00, a tick at 10:04 gives 6 minutes.
  /// After expiry the result goes negative, which IsFreeToOpen treats as free.
  /// </summary>
  public void SetFreeSilver(DateTime currentTime)
  {
    magicTimeStamp = Main.GameManager.player.freeGacha.GetTimeStamp(GachaType.Magic);
    if (magicTimeStamp.IsNotNull())
    {
      DateTime timestamp = Main.GameManager.player.freeGacha.GetTimeStamp(GachaType.Magic);
      silverEndTime = timestamp.AddSeconds(PGConstants.FREE_MAGIC_GACHA_TIME);
      silverRemainTime = silverEndTime - currentTime;
    }
    else
    {
      silverRemainTime = TimeSpan.Zero;
    }

    // Only an exact zero clears the label. The displayed countdown is measured from
    // TimeManager.Now, not from the tick's currentTime.
    if (silverRemainTime == TimeSpan.Zero)
    {
      silverLabel.text = string.Empty;
    }
    else
    {
      silverLabel.text = TimeUtil.Instance.GetTimeSpan(TimeManager.Now, silverEndTime);
    }

    // The buttons are only relabelled while the shop shows the gacha tab.
    if (MonoInstance<ShopController>.Instance.type == ShopType.Gacha)
    {
      SetFreeLabel(GachaType.Magic);
    }
  }

  /// <summary>
  /// Same calculation as SetFreeSilver, using the Gold timestamp and FREE_GOLD_GACHA_TIME.
  /// </summary>
  public void SetFreeGold(DateTime currentTime)
  {
    goldTimeStamp = Main.GameManager.player.freeGacha.GetTimeStamp(GachaType.Gold);
    if (goldTimeStamp.IsNotNull())
    {
      DateTime timestamp = Main.GameManager.player.freeGacha.GetTimeStamp(GachaType.Gold);
      goldEndTime = timestamp.AddSeconds(PGConstants.FREE_GOLD_GACHA_TIME);
      goldRemainTime = goldEndTime - currentTime;
    }
    else
    {
      goldRemainTime = TimeSpan.Zero;
    }

    if (goldRemainTime == TimeSpan.Zero)
    {
      goldLabel.text = string.Empty;
    }
    else
    {
      goldLabel.text = TimeUtil.Instance.GetTimeSpan(TimeManager.Now, goldEndTime);
    }

    if (MonoInstance<ShopController>.Instance.type == ShopType.Gacha)
    {
      SetFreeLabel(GachaType.Gold);
    }
  }


  /// <summary>
  /// Keeps only equipment, garbage and soul stone entries, in order, and drops any other inventory
  /// type. Equipment objects are reset in place to level 1 with 0 exp.
  /// </summary>
  private List<ItemInventory> SetItemToOpen(List<ItemInventory> listObj)
  {
    List<ItemInventory> result = new List<ItemInventory>();
    foreach (ItemInventory item in listObj)
    {
      switch (item.inventoryType)
      {
      case InventoryType.Equipment:
        EquipmentInventory eq = (EquipmentInventory)item;
        eq.level = 1;
        eq.exp = 0;
        result.Add(eq);
        break;
      case InventoryType.Garbage:
        GarbageInventory gbg = (GarbageInventory)item;
        result.Add(gbg);
        break;
      case InventoryType.SoulStone:
        SoulStone soul = (SoulStone)item;
        result.Add(soul);
        break;
      }
    }
    return result;
  }

  /// <summary>
  /// Sends the purchase request with the type and the draw count as "time". Cost and funds are
  /// computed here only for the shortage dialogs, and the loading dialog stays open until the reply
  /// arrives.
  /// </summary>
  private void GetItemFromAPI(GachaType type, int val = 1, bool isFree = false)
  {
    GachaPurchaseRequire req = new GachaPurchaseRequire();
    req.type = type;
    req.time = val;
    itemdataList = new List<ItemInventory>();
    int playerFund = 0;
    int cost = 0;

    loadApi = new APILoadingDialog();
    loadApi.StartAPILoading();

    AnalyticAction analyticAction = AnalyticAction.Gold_Gacha;
    string analyticLabel = val + " Time";

    switch (type)
    {
    case GachaType.Magic:
      cost = val * PGConstants.MAGIC_GACHA_PURCHASE_PRICE;
      playerFund = Main.GameManager.player.playerCoin;
      analyticAction = AnalyticAction.Gold_Gacha;
      break;
    case GachaType.Gold:
      cost = val * PGConstants.GOLD_GACHA_PURCHASE_PRICE;
      playerFund = Main.GameManager.player.playerDiamond;
      analyticAction = AnalyticAction.Magic_Gacha;
      break;
    case GachaType.Guardian:
      cost = val * PGConstants.SOULSTONE_GACHA_PURCHASE_PRICE;
      playerFund = Main.GameManager.player.playerDiamond;
      analyticAction = AnalyticAction.Guardians_Gacha;
      break;
    case GachaType.Mystic:
      cost = val * PGConstants.MYSTIC_GACHA_PURCHASE_PRICE;
      playerFund = Main.GameManager.player.playerTicket;
      analyticAction = AnalyticAction.Mystic_Gacha;
      break;
    }

    cost = GetGachaDiscontValue(cost);

    MonoSingleton<ShopAPI>.Instance.GachaPurchase(req, delegate(int code, string message, GachaPurchaseData purchaseData)
    {
      if (API_Code.CodeIsSuccess(code))
      {
        // Order matters: the guardian snapshot is taken before UpdateItemResultToPlayer applies
        // the reply, so SetDimLight can compare old levels with the server's.
        itemdataList =  new List<ItemInventory>(SetItemToOpen(purchaseData.GetItemList()));
        tempPlayerGuardian = new List<Guardians>();
        Main.GameManager.player.guardians.guardiansList.ForEach(delegate (Guardians x) { tempPlayerGuardian.Add(x); });
        Main.AchievementManager.CheckShowBanner(purchaseData.unlockedAchievements);
        StatusBar.Instance.UpdateStatusBarFromPlayer();
        guardianListFromAPI = purchaseData.guardians;
        Main.AnalyticManager.Send(AnalyticCategory.Gacha, analyticAction, analyticLabel);
        AfterGetItemFromAPI(type, val);
        UpdateItemResultToPlayer(purchaseData);

        // The free cooldown restarts only after the server accepts the draw. A failed free draw
        // keeps it free.
        if (isFree)
        {
          SetTimeStamp(type);
        }
        StatusBar.Instance.UpdateStatusBarFromPlayer();

      }
      else
      {
        loadApi.StopAPILoading();
        // Code 303 shows the NoDiamond dialog and code 302 the NoCoin dialog. Both re-enable the
        // buttons when closed.
        if (code == 303)
        {
          PurchaseAlertDialog.Show(AlertDialog.DialogType.NoDiamond, new List<object>() { cost.ToCurrency(), playerFund.ToCurrency() }, SetGachaReady);
        }
        else if (code == 302)
        {
          PurchaseAlertDialog.Show(AlertDialog.DialogType.NoCoin, new List<object>() { cost.ToCurrency(), playerFund.ToCurrency() }, SetGachaReady);
        }
        else
        {
          // Retry repeats the same request, including the free flag. The shared default-code
          // handler gets the first chance to show the error. If it does not handle the code, a
          // yes/no popup offers retry or SetGachaReady.
          AlertDialog.AnimateFinishedDelegate retryButtonAction = () => {
            GetItemFromAPI(type, val, isFree);
          };
          Action showErrorPopupAction = () =>
          {
            APIAlertDialog.ShowWithConfirmButtonAction(code, message, retryButtonAction);
          };
          if (!MonoSingleton<CheckDefaultAPIHelper>.Instance.CheckAndHandleDefaultSyncAPICode(code, message, showErrorPopupAction))
          {
            APIAlertDialog.ShowWithYesNoButtonAction(code, message, retryButtonAction, SetGachaReady);
          }
        }
      }
    });
  }

  /// <summary>
  /// The animation starts from the loading dialog's stop callback, so the chest only appears after
  /// the dialog has closed.
  /// </summary>
  private void AfterGetItemFromAPI(GachaType type, int val = 1)
  {
    loadApi.StopAPILoading(delegate()
    {
      StartCoroutine(PlayGachaAnimation(type,val));
    });
  }

  /// <summary>
  /// If the server level is higher, a dialog shows the old and new level, and the snapshot entry is
  /// raised so later thumbnails of the same guardian in this draw do not show the dialog again. If
  /// the refIDs differ, the dialog is shown with the snapshot's level as the old level.
  /// </summary>
  private void CheckGuardianDifferent(Guardians current, Guardians server)
  {
    if (current.refID == server.refID)
    {
      if (server.level > current.level)
      {
        GuardianLevelupBean gdLevelUp = new GuardianLevelupBean(server,current.level,server.level);
        ShowGuardianLevelUpDialog(gdLevelUp);

        tempPlayerGuardian.Find(delegate (Guardians x) { return x.refID == current.refID; }).level = server.level;
      }
    }
    else
    {
      GuardianLevelupBean gdLevelUp = new GuardianLevelupBean(server, current.level, server.level);
      ShowGuardianLevelUpDialog(gdLevelUp);
    }
  }

  /// <summary>
  /// Sets isLevelUpDialog so SetDimLight waits. The dialog's close callback advances an active
  /// tutorial and clears the flag.
  /// </summary>
  private void ShowGuardianLevelUpDialog(GuardianLevelupBean gdLevelUp)
  {
    isLevelUpDialog = true;
    string label = gdLevelUp.guardian.refID + "(" + gdLevelUp.guardian.name + ")";
    Main.AnalyticManager.Send(AnalyticCategory.Guardians, AnalyticAction.Unlock_Guardian, label);
    var dialog = new GuardianLevelUpDialog((int)gdLevelUp.guardian.refID, gdLevelUp.oldLevel, gdLevelUp.guardian.guardianLevel, delegate ()
    {
      if(Main.TutorialManager.IsValidTutorialState())
      {
        Main.TutorialManager.NextSequence();
      }
      isLevelUpDialog = false;
    });
    dialog.Show(true);
  }


  private void SetGachaReady()
  {
    isGachaReady = true;
  }

  /// <summary>
  /// Applies the purchase reply to the player model.
  /// </summary>
  private void UpdateItemResultToPlayer(GachaPurchaseData purchaseData)
  {
    Main.GameManager.player.UpdatePlayer(purchaseData);
  }
}
