/*
 * Drives the end-of-stage result screen: it builds the win panel that fits the chosen stage type,
 * shows the win or lose panel, counts up the exp and coin labels, lists the dropped items and
 * sends the stage result to the server. Init must run first, because it loads the win panel and
 * finds the labels that every later method writes to. On a win, a Set*WinResult method shows the
 * panel and submits the score. Its success callback applies the response, then chains a player
 * level-up dialog and one dialog per levelled guardian. Only after that chain are the exit buttons
 * enabled through readyToAccept. On a loss, the revive cost is shown and revives are submitted
 * through OnSubmitRevive, paid with diamonds or earned by watching an ad.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The IVungleButton callbacks arrive here because SetLoseResult registers this instance with the
/// ad manager.
/// </summary>
public class ManageResult : MonoBehaviour, IVungleButton
{
	public GameObject resultPanel;
	public GameObject winPanel;
	public GameObject losePanel;
	public UIGrid itemIconGrid;
	public UIScrollView itemScroll;
	public GameObject itemIconPrefab;
	public LwfEffect effect;
	public UIGrid lostItemIconGrid;
	public UIScrollView lostItemScroll;
	/// <summary>
	/// Looked up on each loss. Hidden when ads are unavailable or an ad revive was already used.
	/// </summary>
	private GameObject adsButton;
	public UILabel lostReviveDiscription;
	private GameObject starResult;
	private GameObject buttonContainer;
	private UILabel expLabel;
	private UILabel coinLabel;
	private UILabel rewardLabel;
	private UILabel diamondLabel;
	/// <summary>
	/// maxExp and maxCoin are the targets, and exp and coin are the values the counting coroutines
	/// have reached so far.
	/// </summary>
	private int maxExp;
	private int exp;
	private int maxCoin;
	private int coin;
	private List<GameObject> starObjects = new List<GameObject>();
	/// <summary>
	/// Guardians whose level rose in the last submit response. CheckGuardianLevelUpFromAPI removes
	/// them from the front, one dialog at a time.
	/// </summary>
	private List<GuardianLevelupBean> guardianLevelUpList = new List<GuardianLevelupBean>();
	private int oldPlayerLevel;
	private bool onResult;
	/// <summary>
	/// Set once an ad revive succeeds and never cleared here, so the ad button stays hidden on
	/// later losses handled by this instance.
	/// </summary>
	private bool isWatchAdsRevive;
	private bool isGeneralStage;
	private bool isPlayerLevelUp;
	/// <summary>
	/// Gates the leave and restart buttons. It is false while a win is being processed and true
	/// after the level-up dialog chain ends, or right away on a loss.
	/// </summary>
	private bool readyToAccept;
	/// <summary>
	/// Resets the counters and instantiates the win panel prefab under resultPanel that matches the
	/// stage. Each branch binds the labels that panel has. The DiamondMine branch binds
	/// diamondLabel, and the other branches bind exp, reward and item-grid fields. It ends with the
	/// result panel hidden.
	/// </summary>
	public void Init()
	{
		exp = 0;
		maxExp = 0;
		coin = 0;
		maxCoin = 0;
		onResult = false;
		if (Main.GameManager.gameScence.stageChoose.regionName == RegionName.DiamondMine)
		{
			GameObject original = Resources.Load("Prefabs/DiamondMineWinPanel") as GameObject;
			winPanel = MonoSingleton<GameObjectUtil>.Instance.AddChild(resultPanel, original);
			diamondLabel = MonoSingleton<GameObjectUtil>.Instance.FindChildGameObject(winPanel, "DiamondLabel").GetComponent<UILabel>();
		}
		else if (Main.GameManager.gameScence.stageChoose.regionName == RegionName.BarbelTower)
		{
			GameObject original2 = Resources.Load("Prefabs/BarbelTowerWinPanel") as GameObject;
			winPanel = MonoSingleton<GameObjectUtil>.Instance.AddChild(resultPanel, original2);
			expLabel = MonoSingleton<GameObjectUtil>.Instance.FindChildGameObject(winPanel, "ExpLabel").GetComponent<UILabel>();
			rewardLabel = MonoSingleton<GameObjectUtil>.Instance.FindChildGameObject(winPanel, "RewardsCount").GetComponent<UILabel>();
			itemIconGrid = MonoSingleton<GameObjectUtil>.Instance.FindChildGameObject(winPanel, "ItemIconGrid").GetComponent<UIGrid>();
			itemScroll = MonoSingleton<GameObjectUtil>.Instance.FindChildGameObject(winPanel, "ItemDrop").GetComponent<UIScrollView>();
		}
		else if (Main.GameManager.gameScence.stageChoose.regionName == RegionName.BossNest)
		{
			GameObject original3 = Resources.Load("Prefabs/BossNestWinPanel") as GameObject;
			winPanel = MonoSingleton<GameObjectUtil>.Instance.AddChild(resultPanel, original3);
			rewardLabel = MonoSingleton<GameObjectUtil>.Instance.FindChildGameObject(winPanel, "RewardsCount").GetComponent<UILabel>();
			itemIconGrid = MonoSingleton<GameObjectUtil>.Instance.FindChildGameObject(winPanel, "ItemIconGrid").GetComponent<UIGrid>();
			itemScroll = MonoSingleton<GameObjectUtil>.Instance.FindChildGameObject(winPanel, "ItemDrop").GetComponent<UIScrollView>();
			expLabel = MonoSingleton<GameObjectUtil>.Instance.FindChildGameObject(winPanel, "ExpLabel").GetComponent<UILabel>();
		}
		else if (Main.GameManager.gameScence.stageChoose is StageDaily)
		{
			GameObject original4 = Resources.Load("Prefabs/DailyDungeonWinPanel") as GameObject;
			winPanel = MonoSingleton<GameObjectUtil>.Instance.AddChild(resultPanel, original4);
			expLabel = MonoSingleton<GameObjectUtil>.Instance.FindChildGameObject(winPanel, "ExpLabel").GetComponent<UILabel>();
			rewardLabel = MonoSingleton<GameObjectUtil>.Instance.FindChildGameObject(winPanel, "RewardsCount").GetComponent<UILabel>();
			itemIconGrid = MonoSingleton<GameObjectUtil>.Instance.FindChildGameObject(winPanel, "ItemIconGrid").GetComponent<UIGrid>();
			itemScroll = MonoSingleton<GameObjectUtil>.Instance.FindChildGameObject(winPanel, "ItemDrop").GetComponent<UIScrollView>();
		}
		else
		{
			// Only this branch sets isGeneralStage, which AcceptLost later uses to choose the
			// world map over home.
			isGeneralStage = true;
			GameObject original5 = Resources.Load("Prefabs/GeneralWinPanel") as GameObject;
			winPanel = MonoSingleton<GameObjectUtil>.Instance.AddChild(resultPanel, original5);
			starResult = MonoSingleton<GameObjectUtil>.Instance.FindChildGameObject(winPanel, "ResultStar");
			// Finds Star1 to Star3 in order, so starObjects[0] is Star1. SetActiveStars relies on
			// that order.
			for (int i = 1; i <= 3; i++)
			{
				GameObject gameObject = MonoSingleton<GameObjectUtil>.Instance.FindChildGameObject(starResult, "Star" + i);
				gameObject.SetActive(false);
				starObjects.Add(gameObject);
			}
			expLabel = MonoSingleton<GameObjectUtil>.Instance.FindChildGameObject(winPanel, "ExpLabel").GetComponent<UILabel>();
			rewardLabel = MonoSingleton<GameObjectUtil>.Instance.FindChildGameObject(winPanel, "RewardsCount").GetComponent<UILabel>();
			itemIconGrid = MonoSingleton<GameObjectUtil>.Instance.FindChildGameObject(winPanel, "ItemIconGrid").GetComponent<UIGrid>();
			itemScroll = MonoSingleton<GameObjectUtil>.Instance.FindChildGameObject(winPanel, "ItemDrop").GetComponent<UIScrollView>();
		}
		// These children are looked up after the branch, so every win panel prefab has to contain
		// CoinLabel, LevelUpLWF and ButtonContainer.
		coinLabel = MonoSingleton<GameObjectUtil>.Instance.FindChildGameObject(winPanel, "CoinLabel").GetComponent<UILabel>();
		effect = MonoSingleton<GameObjectUtil>.Instance.FindChildGameObject(winPanel, "LevelUpLWF").GetComponent<LwfEffect>();
		buttonContainer = MonoSingleton<GameObjectUtil>.Instance.FindChildGameObject(winPanel, "ButtonContainer");
		resultPanel.SetActive(false);
	}
	private void Update()
	{
		// Releasing a click while a result is showing skips the count-up. The coroutines see the
		// target reached and write the final value on their next step.
		if (onResult && Input.GetMouseButtonUp(0))
		{
			exp = maxExp;
			coin = maxCoin;
		}
	}
	public void SetButtonContainer(bool isActive)
	{
		buttonContainer.SetActive(isActive);
	}
	public void CloseResult()
	{
		resultPanel.SetActive(false);
	}
	/// <summary>
	/// Shows the lose panel and works out this round's revive price and bonus from
	/// playerReviveRound. For example, at round 1 the cost is GAMEPLAY_REVIVE_BEGIN_DIAMOND_PRICE,
	/// and at round 3 it is that price plus twice GAMEPLAY_REVIVE_INCREASE_DIAMOND_PRICE. The buff
	/// value follows the same pattern with its own constants.
	/// </summary>
	public void SetLoseResult()
	{
		// Registers this instance so the ad manager reports completion or failure back through
		// OnVungleComplete or OnVungleFail.
		MonoSingleton<JallalixVungleManager>.Instance.instance = this;
		SetStatusBarForLostResult();
		resultPanel.SetActive(true);
		losePanel.SetActive(true);
		winPanel.SetActive(false);
		readyToAccept = true;
		lostItemIconGrid = MonoSingleton<GameObjectUtil>.Instance.FindChildGameObject(losePanel, "ItemIconGrid").GetComponent<UIGrid>();
		lostItemScroll = MonoSingleton<GameObjectUtil>.Instance.FindChildGameObject(losePanel, "ItemDrop").GetComponent<UIScrollView>();
		adsButton = MonoSingleton<GameObjectUtil>.Instance.FindChildGameObject(losePanel, "ADSButton");
		// Passes false so the lose panel lists the drops without touching rewardLabel, which is
		// only bound on the win panel.
		SetItemList(lostItemIconGrid, false);
		UILabel component = MonoSingleton<GameObjectUtil>.Instance.FindChildGameObject(losePanel, "ReviveCost").GetComponent<UILabel>();
		int num = PGConstants.GAMEPLAY_REVIVE_BEGIN_DIAMOND_PRICE + PGConstants.GAMEPLAY_REVIVE_INCREASE_DIAMOND_PRICE * (int)(MonoInstance<GamePlayController>.Instance.playerReviveRound - 1);
		component.text = num.ToCurrency();
		int num2 = PGConstants.GAMEPLAY_REVIVE_BEGIN_BUFF_VALUE + PGConstants.GAMEPLAY_REVIVE_INCREASE_BUFF_VALUE * (int)(MonoInstance<GamePlayController>.Instance.playerReviveRound - 1);
		lostReviveDiscription.text = string.Format(Localization.Get("game_revive_bonus"), num2);
		adsButton.SetActive(MonoSingleton<JallalixVungleManager>.Instance.CheckAdsStatus() && !isWatchAdsRevive);
		// A Boss Nest loss is still submitted, with zero exp and coin. SubmitBossNestScore sends
		// the boss's current HP with it.
		if (Main.GameManager.gameScence.stageChoose.regionName == RegionName.BossNest)
		{
			SubmitBossNestScore(0, 0);
		}
	}
	/// <summary>
	/// Requests a free revive first, and then marks the ad revive as used so the ad button is not
	/// offered again.
	/// </summary>
	public void OnVungleComplete()
	{
		OnSubmitRevive(true);
		isWatchAdsRevive = true;
	}
	public void OnVungleFail()
	{
		AlertDialog.ShowCautionPopup(Localization.Get("vungle_error"), string.Empty, null);
	}
	/// <summary>
	/// Shows the status bar over the lose screen. Its purchase back button is set to run this same
	/// setup again, so leaving the purchase panel restores the lose-screen bar.
	/// </summary>
	public void SetStatusBarForLostResult()
	{
		MonoInstance<GamePlayController>.Instance.SetActiveStatusBar(true);
		MonoInstance<StatusBar>.Instance.UpdateStatusBarFromPlayer();
		MonoInstance<StatusBar>.Instance.ActiveTitleBar(false);
		MonoInstance<StatusBar>.Instance.AddAndResetOnClickToPurchaseBackButton(delegate
		{
			SetStatusBarForLostResult();
		});
		MonoInstance<StatusBar>.Instance.AddOnClickToOpenPurchasePanelButton(delegate
		{
			// While the purchase panel is open, the escape key fires the purchase back button's
			// click handler.
			MonoInstance<GamePlayController>.Instance.keyEscape = delegate
			{
				UIEventListener.Get(MonoInstance<StatusBar>.Instance.purchaseBackButton.gameObject).onClick(MonoInstance<StatusBar>.Instance.purchaseBackButton.gameObject);
			};
		});
	}
	/// <summary>
	/// Every win path opens the panel with the buttons hidden and readyToAccept false. They come
	/// back only when CheckGuardianLevelUpFromAPI finds no guardian left in its queue.
	/// </summary>
	public void OpenWinPanel()
	{
		resultPanel.SetActive(true);
		losePanel.SetActive(false);
		winPanel.SetActive(true);
		readyToAccept = false;
		// The share messages are set only outside the tutorial.
		if (!Main.TutorialManager.IsValidTutorialState())
		{
			string shareStageCompleteMessage = ShareUtil.GetShareStageCompleteMessage(Main.GameManager.gameScence.stageChoose.regionName.ToString(), Main.GameManager.gameScence.stageChoose.stageName);
			MonoSingleton<GameObjectUtil>.Instance.FindChildGameObject(winPanel, "ShareFacebook").GetComponent<ShareFacebookController>().shareMessage = shareStageCompleteMessage;
			MonoSingleton<GameObjectUtil>.Instance.FindChildGameObject(winPanel, "ShareLine").GetComponent<ShareLineController>().shareMessage = shareStageCompleteMessage;
		}
		SetButtonContainer(false);
	}
	public void SetGeneralWinResult(int star, int exp, int coin)
	{
		ShowNormalResult(exp, coin);
		SetActiveStars(starObjects, star);
		SubmitGeneralScore(star, coin);
	}
	public void SetBarbelWinResult(int exp, int coin)
	{
		ShowNormalResult(exp, coin);
		SubmitBarbelScore(exp, coin);
	}
	/// <summary>
	/// Diamond Mine counts only coin: there is no exp counter or item list. The diamond total is
	/// written straight to its label.
	/// </summary>
	public void SetDiamondWinResult(int diamond, int coin)
	{
		Debug.Log("SetDiamondWinResult diamond :: " + diamond + " : coin :: " + coin);
		onResult = true;
		SetMaxCoin(coin);
		StartCoroutineCoinCount();
		OpenWinPanel();
		effect.SetGetEffect();
		SetDiamondLabel(diamond);
		SubmitDiamondMineScore(coin, diamond);
	}
	public void SetBossNestWinResult(int exp, int coin)
	{
		ShowNormalResult(exp, coin);
		SubmitBossNestScore(exp, coin);
	}
	public void SetDailyWinResult(int exp, int coin)
	{
		ShowNormalResult(exp, coin);
		SubmitDailyDungeon(exp, coin);
	}
	/// <summary>
	/// ShowResult takes coin before exp, so the arguments are swapped on purpose here.
	/// </summary>
	private void ShowNormalResult(int exp, int coin)
	{
		ShowResult(coin, exp);
		StartCoroutineExpAndCoinCount();
	}
	private void ShowResult(int coin, int exp = 0)
	{
		onResult = true;
		// When exp is 0, maxExp keeps the 0 set by Init, and DoExpCount just writes 0.
		if (exp > 0)
		{
			maxExp = exp;
		}
		SetMaxCoin(coin);
		OpenWinPanel();
		effect.SetGetEffect();
		SetItemList(itemIconGrid, true);
	}
	/// <summary>
	/// The counter animates the value returned by GameCalculator.GetCalculateCoin, while the submit
	/// methods send the coin argument as it was passed in.
	/// </summary>
	private void SetMaxCoin(int coin)
	{
		maxCoin = GameCalculator.GetCalculateCoin(coin);
	}
	private void SetDiamondLabel(int diamond)
	{
		diamondLabel.text = diamond.ToCurrency();
	}
	private void StartCoroutineCoinCount()
	{
		StartCoroutine(DoCoinCount());
	}
	private void StartCoroutineExpAndCoinCount()
	{
		StartCoroutine(DoExpCount());
		StartCoroutine(DoCoinCount());
	}
	/// <summary>
	/// Shows the first starCountToActive stars and sets the matching exp label. For example, 2
	/// shows Star1 and Star2, hides Star3 and writes "EXP 75%". Any count outside 1 to 3 shows "EXP
	/// 0%".
	/// </summary>
	public void SetActiveStars(List<GameObject> starObjects, int starCountToActive)
	{
		for (int i = 0; i < starObjects.Count; i++)
		{
			GameObject gameObject = starObjects[i];
			int num = i + 1;
			gameObject.SetActive(num <= starCountToActive);
		}
		string expPercent = "EXP 0%";
		switch (starCountToActive)
		{
		case 1:
			expPercent = "EXP 50%";
			break;
		case 2:
			expPercent = "EXP 75%";
			break;
		case 3:
			expPercent = "EXP 100%";
			break;
		default:
			expPercent = "EXP 0%";
			break;
		}
		SetGeneralWinExpPercent(expPercent);
	}
	private void SetGeneralWinExpPercent(string expPercent)
	{
		MonoSingleton<GameObjectUtil>.Instance.FindChildGameObject(winPanel, "ExpPercentLabel").GetComponent<UILabel>().text = expPercent;
	}
	/// <summary>
	/// Adds one thumbnail for each bonus, drawn as a treasure, and then one for each reward. When
	/// the count is shown, it is the sum of both lists.
	/// </summary>
	public void SetItemList(UIGrid parent, bool isShowRewardCount = true)
	{
		if (isShowRewardCount)
		{
			SetRewards(MonoInstance<GamePlayController>.Instance.rewardForPlayer.Count + MonoInstance<GamePlayController>.Instance.bonusForPlayer.Count);
		}
		MonoInstance<GamePlayController>.Instance.bonusForPlayer.ForEach(delegate(Bonus bonus)
		{
			ItemInventory item2 = Main.InventoryManager.modelContainer.GetItemByBonusTeasure(bonus);
			DrawItemTumb(item2, true, parent);
		});
		MonoInstance<GamePlayController>.Instance.rewardForPlayer.ForEach(delegate(Reward reward)
		{
			ItemInventory item = Main.InventoryManager.modelContainer.GetItemByReward(reward);
			DrawItemTumb(item, false, parent);
		});
	}
	/// <summary>
	/// Points the new icon's drag handler at the scroll view that belongs to the given grid. The
	/// grid is repositioned after each icon is added.
	/// </summary>
	public void DrawItemTumb(ItemInventory item, bool isTreasure, UIGrid parent)
	{
		ItemIconThumbButton component = MonoSingleton<GameObjectUtil>.Instance.AddChild(parent.gameObject, itemIconPrefab).GetComponent<ItemIconThumbButton>();
		component.gameObject.GetComponent<UIDragScrollView>().scrollView = (parent == lostItemIconGrid) ? lostItemScroll : itemScroll;
		component.SetItem(item, isTreasure);
		parent.Reposition();
	}
	/// <summary>
	/// Each submit method below follows the same pattern. On success it passes the response to its
	/// success handler. On failure it gives the code to CheckDefaultSyncAPICode, with a fallback
	/// alert, and shows the alert itself if the code is not handled. The alert's confirm button
	/// resubmits with the same arguments, so a failure can be retried without limit.
	/// </summary>
	public void SubmitDailyDungeon(int exp, int coin)
	{
		StageDaily stageDaily = (StageDaily)Main.GameManager.gameScence.stageChoose;
		StageDailySubmitRequest stageDailySubmitRequest = new StageDailySubmitRequest(stageDaily.stageDailyID, coin);
		MonoSingleton<StageDailyAPI>.Instance.Submit(stageDailySubmitRequest, delegate(int code, string message, StageDailySubmitData stageDailySubmitData)
		{
			if (API_Code.CodeIsSuccess(code))
			{
				OnStageDailySubmitSuccess(stageDailySubmitData);
			}
			else
			{
				AlertDialog.AnimateFinishedDelegate confirmButtonAction = delegate
				{
					SubmitDailyDungeon(exp, coin);
				};
				Action fallbackApiAction = delegate
				{
					APIAlertDialog.ShowWithConfirmButtonAction(code, message, confirmButtonAction);
				};
				bool handled = MonoSingleton<CheckDefaultAPIHelper>.Instance.CheckAndHandleDefaultSyncAPICode(code, message, fallbackApiAction);
				if (!handled)
				{
					APIAlertDialog.ShowWithConfirmButtonAction(code, message, confirmButtonAction);
				}
			}
		});
	}
	public void SubmitGeneralScore(int star, int coin)
	{
		StageGeneral stageGeneral = (StageGeneral)Main.GameManager.gameScence.stageChoose;
		StageGeneralSubmitRequest stageGeneralSubmitRequest = new StageGeneralSubmitRequest(stageGeneral.id, star, coin);
		MonoSingleton<StageAPI>.Instance.StageGeneralSubmit(stageGeneralSubmitRequest, delegate(int code, string message, StageGeneralSubmitData stageGeneralSubmitData)
		{
			if (API_Code.CodeIsSuccess(code))
			{
				OnStageGeneralSubmitSuccess(stageGeneralSubmitData);
			}
			else
			{
				AlertDialog.AnimateFinishedDelegate confirmButtonAction = delegate
				{
					SubmitGeneralScore(star, coin);
				};
				Action fallbackApiAction = delegate
				{
					APIAlertDialog.ShowWithConfirmButtonAction(code, message, confirmButtonAction);
				};
				bool handled = MonoSingleton<CheckDefaultAPIHelper>.Instance.CheckAndHandleDefaultSyncAPICode(code, message, fallbackApiAction);
				if (!handled)
				{
					APIAlertDialog.ShowWithConfirmButtonAction(code, message, confirmButtonAction);
				}
			}
		});
	}
	public void SubmitDiamondMineScore(int coin, int diamond)
	{
		StageSpecialDiamondMine stageSpecialDiamondMine = (StageSpecialDiamondMine)Main.GameManager.gameScence.stageChoose;
		StageDiamondMineSubmitRequest stageDiamondMineSubmitRequest = new StageDiamondMineSubmitRequest(stageSpecialDiamondMine.stageDiamondMineID, coin, diamond);
		MonoSingleton<StageSpecialAPI>.Instance.StageDiamondMineSubmit(stageDiamondMineSubmitRequest, delegate(int code, string message, StageSpecialSubmitData stageSpecialSubmitData)
		{
			if (API_Code.CodeIsSuccess(code))
			{
				OnStageSpecialSubmitSuccess(stageSpecialSubmitData);
			}
			else
			{
				AlertDialog.AnimateFinishedDelegate confirmButtonAction = delegate
				{
					SubmitDiamondMineScore(coin, diamond);
				};
				Action fallbackApiAction = delegate
				{
					APIAlertDialog.ShowWithConfirmButtonAction(code, message, confirmButtonAction);
				};
				bool handled = MonoSingleton<CheckDefaultAPIHelper>.Instance.CheckAndHandleDefaultSyncAPICode(code, message, fallbackApiAction);
				if (!handled)
				{
					APIAlertDialog.ShowWithConfirmButtonAction(code, message, confirmButtonAction);
				}
			}
		});
	}
	public void SubmitBossNestScore(int exp, int coin)
	{
		// The cast assumes the chosen stage is a Boss Nest stage. The same holds for each submit
		// method and its own stage type.
		StageSpecialBoss stageSpecialBoss = (StageSpecialBoss)Main.GameManager.gameScence.stageChoose;
		int hp = MonoInstance<GamePlayController>.Instance.enemyCharacterObj.enemyObj.GetHp();
		StageBossSubmitRequest stageBossSubmitRequest = new StageBossSubmitRequest(stageSpecialBoss.stageBossID, coin, hp);
		MonoSingleton<StageSpecialAPI>.Instance.StageBossSubmit(stageBossSubmitRequest, delegate(int code, string message, StageSpecialSubmitData stageSpecialSubmitData)
		{
			if (API_Code.CodeIsSuccess(code))
			{
				OnStageSpecialSubmitSuccess(stageSpecialSubmitData);
			}
			else
			{
				AlertDialog.AnimateFinishedDelegate confirmButtonAction = delegate
				{
					SubmitBossNestScore(exp, coin);
				};
				Action fallbackApiAction = delegate
				{
					APIAlertDialog.ShowWithConfirmButtonAction(code, message, confirmButtonAction);
				};
				bool handled = MonoSingleton<CheckDefaultAPIHelper>.Instance.CheckAndHandleDefaultSyncAPICode(code, message, fallbackApiAction);
				if (!handled)
				{
					APIAlertDialog.ShowWithConfirmButtonAction(code, message, confirmButtonAction);
				}
			}
		});
	}
	public void SubmitBarbelScore(int exp, int coin)
	{
		StageSpecialBarbelTower stageSpecialBarbelTower = (StageSpecialBarbelTower)Main.GameManager.gameScence.stageChoose;
		StageBarbelTowerSubmitRequest stageBarbelTowerSubmitRequest = new StageBarbelTowerSubmitRequest(stageSpecialBarbelTower.stageBarbelTowerID, coin);
		MonoSingleton<StageSpecialAPI>.Instance.StageBarbelTowerSubmit(stageBarbelTowerSubmitRequest, delegate(int code, string message, StageSpecialSubmitData stageSpecialSubmitData)
		{
			if (API_Code.CodeIsSuccess(code))
			{
				OnStageSpecialSubmitSuccess(stageSpecialSubmitData);
			}
			else
			{
				AlertDialog.AnimateFinishedDelegate confirmButtonAction = delegate
				{
					SubmitBarbelScore(exp, coin);
				};
				Action fallbackApiAction = delegate
				{
					APIAlertDialog.ShowWithConfirmButtonAction(code, message, confirmButtonAction);
				};
				bool handled = MonoSingleton<CheckDefaultAPIHelper>.Instance.CheckAndHandleDefaultSyncAPICode(code, message, fallbackApiAction);
				if (!handled)
				{
					APIAlertDialog.ShowWithConfirmButtonAction(code, message, confirmButtonAction);
				}
			}
		});
	}
	/// <summary>
	/// OnStageSubmitSuccess runs before UpdatePlayer, so the guardian and level comparisons see the
	/// player's data from before this response is applied.
	/// </summary>
	private void OnStageDailySubmitSuccess(StageDailySubmitData stageDailySubmitData)
	{
		OnStageSubmitSuccess(stageDailySubmitData);
		Main.GameManager.player.UpdatePlayer(stageDailySubmitData);
		CheckPlayerLevelUp();
	}
	private void OnStageGeneralSubmitSuccess(StageGeneralSubmitData stageGeneralSubmitData)
	{
		OnStageSubmitSuccess(stageGeneralSubmitData);
		Main.GameManager.player.UpdatePlayer(stageGeneralSubmitData);
		CheckPlayerLevelUp();
	}
	private void OnStageSpecialSubmitSuccess(StageSpecialSubmitData stageSpecialSubmitData)
	{
		OnStageSubmitSuccess(stageSpecialSubmitData);
		Main.GameManager.player.UpdatePlayer(stageSpecialSubmitData);
		CheckPlayerLevelUp();
	}
	/// <summary>
	/// Shows any newly unlocked achievements and records the guardian and player level changes that
	/// CheckPlayerLevelUp then shows.
	/// </summary>
	private void OnStageSubmitSuccess(BaseStageSubmitData baseStageSubmitData)
	{
		Main.AchievementManager.CheckShowBanner(baseStageSubmitData.unlockedAchievements);
		CheckGuardianDifferent(baseStageSubmitData.guardians);
		CheckPlayerLevelDifferent(baseStageSubmitData.level);
	}
	public void AcceptBackToHome()
	{
		if (readyToAccept)
		{
			ShowInviteFriendPopup(delegate
			{
				MonoInstance<GamePlayController>.Instance.QuitToHome();
			});
		}
	}
	public void AcceptBackToWorldMap()
	{
		if (readyToAccept)
		{
			ShowInviteFriendPopup(delegate
			{
				MonoInstance<GamePlayController>.Instance.QuitToWorldMap();
			});
		}
	}
	public void RestartGame()
	{
		if (readyToAccept)
		{
			ShowInviteFriendPopup(delegate
			{
				MonoInstance<GamePlayController>.Instance.RestartGamePlayScene();
			});
		}
	}
	/// <summary>
	/// Offers to add the player who was brought along as a friend before continuing. The popup
	/// appears only when that friend has a nonzero memberID, is not already a friend and has no
	/// pending entry in requestData. Otherwise the callback runs at once.
	/// </summary>
	public void ShowInviteFriendPopup(System.Action callback)
	{
		Friend friend = MonoInstance<GamePlayController>.Instance.playerAttribute.friend;
		MemberFriendData memberFriendData = Singleton<FriendsModelContainer>.Instance.memberFriendData;
		Friend friend2 = null;
		if (memberFriendData.IsNotNull() && friend.IsNotNull())
		{
			// memberFriendData and friend are checked first because a missing value for either
			// leaves friend2 null. The popup can then still appear if the friend passes the
			// remaining checks.
			friend2 = memberFriendData.requestData.Find((Friend x) => x.memberID == friend.memberID);
		}
		if (friend2.IsNull() && friend.IsNotNull() && friend.memberID != 0 && !friend.isFriend)
		{
			MonoInstance<AddFriendPopUpController>.Instance.Init(friend, callback);
		}
		else
		{
			callback();
		}
	}
	/// <summary>
	/// Leaving after a loss is not gated by readyToAccept. It goes back to the world map for
	/// general stages and home for every other stage.
	/// </summary>
	public void AcceptLost()
	{
		if (isGeneralStage)
		{
			MonoInstance<GamePlayController>.Instance.QuitToWorldMap();
		}
		else
		{
			MonoInstance<GamePlayController>.Instance.QuitToHome();
		}
	}
	/// <summary>
	/// Shows the queued guardian dialogs one after another: each dialog's close callback calls this
	/// method again. For example, with two guardians in the queue, three calls end in the empty
	/// branch. That branch then checks the rate-app popup and re-enables the buttons.
	/// </summary>
	public void CheckGuardianLevelUpFromAPI()
	{
		if (guardianLevelUpList.Count > 0)
		{
			GuardianLevelupBean guardianLevelupBean = guardianLevelUpList[0];
			guardianLevelUpList.RemoveAt(0);
			GuardianLevelUpDialog guardianLevelUpDialog = new GuardianLevelUpDialog((int)guardianLevelupBean.guardian.refID, guardianLevelupBean.oldLevel, guardianLevelupBean.guardian.guardianLevel, delegate
			{
				CheckGuardianLevelUpFromAPI();
				// Each guardian dialog that closes moves the tutorial one step forward when a
				// tutorial is running.
				if (Main.TutorialManager.IsValidTutorialState())
				{
					Main.TutorialManager.NextSequence();
				}
			});
			guardianLevelUpDialog.Show(true, null);
		}
		else
		{
			MonoInstance<RateAppPopUpController>.Instance.CheckShowPopUp();
			readyToAccept = true;
			SetButtonContainer(true);
		}
	}
	/// <summary>
	/// The player level-up dialog, when there is one, comes before the guardian dialogs, because
	/// its close callback starts the guardian chain.
	/// </summary>
	public void CheckPlayerLevelUp()
	{
		if (isPlayerLevelUp)
		{
			Main.SoundManager.PlaySFXFromEnum(SoundManager.SfxName.LevelupSound, false);
			AppsFlyerEventUtil.AFLevelAchieved(Main.GameManager.player.level.ToString());
			PlayerLevelUpDialog playerLevelUpDialog = new PlayerLevelUpDialog(oldPlayerLevel, Main.GameManager.player.baseLevelStatus, delegate
			{
				CheckGuardianLevelUpFromAPI();
			});
			playerLevelUpDialog.Show(true, null);
		}
		else
		{
			CheckGuardianLevelUpFromAPI();
		}
	}
	/// <summary>
	/// Rebuilds the level-up list for each response. For each guardian in the response, a bean is
	/// queued if the player has a guardian with the same refID at a lower level. The bean keeps
	/// that lower level as the old level.
	/// </summary>
	private void CheckGuardianDifferent(List<Guardians> guardianfromApiList)
	{
		// Copies the player's list, so the comparison does not read the list the player object
		// holds.
		List<Guardians> playerguardianList = new List<Guardians>(Main.GameManager.player.guardians.guardiansList);
		guardianLevelUpList = new List<GuardianLevelupBean>();
		guardianfromApiList.ForEach(delegate(Guardians apiGd)
		{
			playerguardianList.ForEach(delegate(Guardians playerGd)
			{
				if (playerGd.refID == apiGd.refID && apiGd.level > playerGd.level)
				{
					guardianLevelUpList.Add(new GuardianLevelupBean(apiGd, playerGd.level, apiGd.level));
				}
			});
		});
	}
	/// <summary>
	/// Records the level the player had before the response, which the level-up dialog needs.
	/// </summary>
	private void CheckPlayerLevelDifferent(int level)
	{
		if (level > (int)Main.GameManager.player.level)
		{
			oldPlayerLevel = (int)Main.GameManager.player.level;
			isPlayerLevelUp = true;
		}
	}
	private void SetRewards(int rewardCount)
	{
		rewardLabel.text = rewardCount.ToCurrency();
	}
	/// <summary>
	/// Adds 10 each frame and clamps to the target. For example, maxExp 25 shows 10, 20 and then
	/// 25. The label is set after the wait, so a click in Update that jumps exp to maxExp is shown
	/// on the next step.
	/// </summary>
	private IEnumerator DoExpCount()
	{
		while (exp < maxExp)
		{
			exp += 10;
			if (exp > maxExp)
			{
				exp = maxExp;
			}
			yield return new WaitForSeconds(Time.deltaTime);
			expLabel.text = exp.ToCurrency();
		}
		exp = maxExp;
		expLabel.text = exp.ToCurrency();
	}
	/// <summary>
	/// Works like DoExpCount but for coin. SetDiamondWinResult starts it alone, while the other
	/// wins run it together with DoExpCount.
	/// </summary>
	private IEnumerator DoCoinCount()
	{
		while (coin < maxCoin)
		{
			coin += 10;
			if (coin > maxCoin)
			{
				coin = maxCoin;
			}
			yield return new WaitForSeconds(Time.deltaTime);
			coinLabel.text = coin.ToCurrency();
		}
		coin = maxCoin;
		coinLabel.text = coin.ToCurrency();
	}
	/// <summary>
	/// Sends the revive request with the current round and whether it was an ad revive, and shows a
	/// loading indicator until the response arrives.
	/// </summary>
	public void OnSubmitRevive(bool isVungleFreeRevive = false)
	{
		APILoadingDialog apiLoading = new APILoadingDialog();
		apiLoading.StartAPILoading();
		StageReviveRequest stageReviveRequest = new StageReviveRequest();
		stageReviveRequest.round = (int)MonoInstance<GamePlayController>.Instance.playerReviveRound;
		stageReviveRequest.isVungleFreeRevive = isVungleFreeRevive;
		MonoSingleton<StageAPI>.Instance.StageRevive(stageReviveRequest, delegate(int code, string message, StageReviveData ReviveData)
		{
			// The price is computed before playerReviveRound is incremented, so it is the price of
			// the revive just requested. That value is reported as spent and shown in the purchase
			// dialog.
			int num = PGConstants.GAMEPLAY_REVIVE_BEGIN_DIAMOND_PRICE + PGConstants.GAMEPLAY_REVIVE_INCREASE_DIAMOND_PRICE * (int)(MonoInstance<GamePlayController>.Instance.playerReviveRound - 1);
			apiLoading.StopAPILoading();
			if (API_Code.CodeIsSuccess(code))
			{
				Main.GameManager.player.UpdatePlayer(ReviveData);
				MonoInstance<GamePlayController>.Instance.CloseResult();
				// A paid revive moves the round forward, so the next price and buff rise. It also
				// applies the revive bonus and adds the Resurrection buff icon on the first paid
				// revive. A free ad revive changes neither the round nor the buff.
				if (!isVungleFreeRevive)
				{
					Main.AnalyticManager.Send(AnalyticCategory.Gameplay, AnalyticAction.Revive, Main.AnalyticManager.GetAnalyticStageChooseString());
					if (MonoInstance<GamePlayController>.Instance.playerReviveRound == 1)
					{
						MonoInstance<GamePlayController>.Instance.manageUI.AddIconBuff("Resurrection");
					}
					MonoInstance<GamePlayController>.Instance.playerReviveRound++;
					AppsFlyerEventUtil.AFSpentCredits(num, "Revive_player", string.Empty);
					MonoInstance<GamePlayController>.Instance.playerAttribute.CalculateReviveBonus();
				}
				else
				{
					Main.AnalyticManager.Send(AnalyticCategory.Gameplay, AnalyticAction.Free_Revive, Main.AnalyticManager.GetAnalyticStageChooseString());
				}
				MonoInstance<GamePlayController>.Instance.playerCharacterObj.RevivePlayer(100f);
				MonoInstance<GamePlayController>.Instance.SetStatusBarForGamePlay();
				Main.AchievementManager.CheckShowBanner(ReviveData.unlockedAchievements);
			}
			else if (code == 301)
			{
				ShowDiamondPurchase(num, (int)Main.GameManager.player.playerDiamond);
			}
			else
			{
				AlertDialog.AnimateFinishedDelegate confirmButtonAction = delegate
				{
					OnSubmitRevive(isVungleFreeRevive);
				};
				Action fallbackApiAction = delegate
				{
					APIAlertDialog.ShowWithConfirmButtonAction(code, message, confirmButtonAction);
				};
				bool handled = MonoSingleton<CheckDefaultAPIHelper>.Instance.CheckAndHandleDefaultSyncAPICode(code, message, fallbackApiAction);
				if (!handled)
				{
					// Unlike the submit methods, a failed revive that the default handler does not
					// take shows a yes/no dialog. Confirming it retries with the same
					// isVungleFreeRevive flag.
					APIAlertDialog.ShowWithYesNoButtonAction(code, message, confirmButtonAction);
				}
			}
		});
	}
	public void ShowDiamondPurchase(int price, int playerDiamond)
	{
		PurchaseAlertDialog.Show(AlertDialog.DialogType.NoDiamond, new List<object>
		{
			price.ToCurrency(),
			playerDiamond.ToCurrency()
		});
	}
}
