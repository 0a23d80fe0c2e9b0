/*
 * Builds one entry of a stage list in one of three modes: boss, special or daily.
 * CreateBossButton, CreateSpecialButton or CreateDailyButton finds named child widgets and fills
 * in labels, icons, the click collider and the linked refresh button. One of them must run before
 * ChooseStageLevel or ResetRound, because they set round, refeshButton and the holding fields.
 * ChooseStageLevel uses isDailyStage to pick a start path. That path checks energy, sends the
 * start request and hands the result to StageStartCallBack, which on success updates the player
 * and switches to gameplay. In boss mode a coroutine also refreshes the countdown label every
 * second.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BossAndSpecialLevelButton : MonoBehaviour
{
    /// <summary>
    /// Set by CreateBossButton and CreateSpecialButton. StartStageSpecial and ResetRound read it,
    /// and so does the refresh button when this button registers with it.
    /// </summary>
    public StageSpecial stageHolding;
    /// <summary>
    /// Set only by CreateDailyButton. It is read whenever isDailyStage is true.
    /// </summary>
    public PlayerStageDaily stageDailyHolding;
    public bool isCleared;
    /// <summary>
    /// Cleared when a special start request is sent. Only the "no round to play" failure sets it
    /// back to true. The refresh button's OnClick opens its dialog only while this is true.
    /// </summary>
    public bool isAllowToRefresh = true;
    /// <summary>
    /// Decides which holding field ChooseStageLevel and StageStartCallBack use. CreateBossButton
    /// never assigns it, so boss buttons keep whatever value the component already has.
    /// </summary>
    public bool isDailyStage;

    /// <summary>
    /// After any Create method this points at the "Round" label, and ResetRound rewrites that
    /// label.
    /// </summary>
    private UILabel round;

    private UILabel time;

    private UILabel monsterHp;

    private UISlider slider;

    private UI2DSprite stamp;

    private UI2DSprite iconStage;

    private UI2DSprite guardiansSoulStone;
    private Enemy e;
    private BoxCollider stageButtonCollide;

    private BossAndSpecialRefeshButton refeshButton;

    /// <summary>
    /// The deadline for the boss countdown, set only in boss mode.
    /// </summary>
    private System.DateTime endTime;

    public void CreateBossButton(StageSpecial stageHolding)
    {
        // The cast throws InvalidCastException if the argument is not a StageSpecialBoss.
        StageSpecialBoss stage = (StageSpecialBoss)stageHolding;
        this.stageHolding = stageHolding;
        name = stage.stageName;
        stamp = MonoSingleton<GameObjectUtil>.Instance.FindChildGameObject(gameObject, "Stamp").GetComponent<UI2DSprite>();
        stamp.gameObject.SetActive(false);
        UI2DSprite component = gameObject.GetComponent<UI2DSprite>();
        stageButtonCollide = gameObject.GetComponent<BoxCollider>();
        // The collider matches the sprite's width and is 20 units taller, with zero depth. For
        // example, a 200x100 sprite gets a 200x120 collider.
        stageButtonCollide.size = new Vector3(component.localSize.x, component.localSize.y + 20f, 0f);
        UILabel component2 = MonoSingleton<GameObjectUtil>.Instance.FindChildGameObject(gameObject, "EnergyNumber").GetComponent<UILabel>();
        component2.text = GetEnergyCalculateToString(stage);
        iconStage = MonoSingleton<GameObjectUtil>.Instance.FindChildGameObject(gameObject, "MonsterIcon").GetComponent<UI2DSprite>();
        e = stage.GetBoss();
        // Seeds the enemy from the stage's stored remaining and max HP, so the label and bar show
        // progress already made.
        e.SetHp(stage.remainHp, stage.maxHp);
        iconStage.sprite2D = MonoInstance<SpriteSheetUtil>.Instance.GetSpriteByName("icon_monster_" + e.path.ToLower());
        // From here on, iconStage refers to the element sprite, so the SetBossDeath call below
        // tints this widget.
        iconStage = MonoSingleton<GameObjectUtil>.Instance.FindChildGameObject(gameObject, "element").GetComponent<UI2DSprite>();
        iconStage.sprite2D = MonoInstance<SpriteSheetUtil>.Instance.GetSpriteByName(e.element + "_EL");
        UILabel component3 = MonoSingleton<GameObjectUtil>.Instance.FindChildGameObject(gameObject, "LevelName").GetComponent<UILabel>();
        component3.text = e.name;
        monsterHp = MonoSingleton<GameObjectUtil>.Instance.FindChildGameObject(gameObject, "hpCurrent").GetComponent<UILabel>();
        int hp = e.GetHp();
        stageButtonCollide.enabled = true;
        // A defeated boss shows 0 HP, gets the cleared stamp and loses its collider, so tapping it
        // does nothing.
        if (hp <= 0)
        {
            hp = 0;
            SetBossDeath();
            stageButtonCollide.enabled = false;
        }
        guardiansSoulStone = MonoSingleton<GameObjectUtil>.Instance.FindChildGameObject(gameObject, "GuardianIcon").GetComponent<UI2DSprite>();
        Debug.Log("CreateBossButton stageRewardDropList count :: " + stage.stageRewardDropList.Count);
        // Each SoulStone reward is resolved from its inventory item to a guardian by refId, and
        // that guardian's icon is used. If there are several, the last one wins.
        stage.stageRewardDropList.ForEach(delegate (StageRewardDrop reward)
        {
            Debug.Log("stageRewardDropList :: " + reward.reward.type);
            if (reward.reward.type == RewardType.SoulStone)
            {
                ItemInventory itemByReward = Main.InventoryManager.modelContainer.GetItemByReward(reward.reward);
                Guardians guardianByRefID = Main.GuardianManager.modelContainer.GetGuardianByRefID(itemByReward.refId);
                guardiansSoulStone.sprite2D = MonoInstance<SpriteSheetUtil>.Instance.GetSpriteByName("icon_guardian_" + guardianByRefID.path.ToLower());
            }
        });
        time = MonoSingleton<GameObjectUtil>.Instance.FindChildGameObject(gameObject, "TimeLabel").GetComponent<UILabel>();
        endTime = stageHolding.endDate;
        // Sets the text right away so the label is not blank during the first second before the
        // coroutine ticks.
        time.text = MonoSingleton<TimeUtil>.Instance.GetTimeSpan(TimeManager.Now, endTime);
        StartCoroutine(UpdateBossTime());
        monsterHp.text = hp.ToCurrency();
        component3 = MonoSingleton<GameObjectUtil>.Instance.FindChildGameObject(gameObject, "hpMax").GetComponent<UILabel>();
        component3.text = e.GetMaxHp().ToCurrency();
        slider = MonoSingleton<GameObjectUtil>.Instance.FindChildGameObject(gameObject, "HpBar").GetComponent<UISlider>();
        // The slider shows remaining HP as a fraction of max, computed in float. For example, 2500
        // / 10000 gives 0.25.
        slider.value = (float)e.GetHp() / (float)e.GetMaxHp();
        round = MonoSingleton<GameObjectUtil>.Instance.FindChildGameObject(gameObject, "MaxRound").GetComponent<UILabel>();
        round.text = "/ " + stage.maxRound;
        round = MonoSingleton<GameObjectUtil>.Instance.FindChildGameObject(gameObject, "Round").GetComponent<UILabel>();
        round.text = stage.remainRound.ToString();
        refeshButton = MonoSingleton<GameObjectUtil>.Instance.FindChildGameObject(gameObject, "RefeshButton").GetComponent<BossAndSpecialRefeshButton>();
        // Registration must come before TriggerRefreshButton, because registering is what gives
        // the refresh button the stage whose refreshPrice it reads.
        refeshButton.RegisterBossAndSpecialLevelButton(this);
        refeshButton.TriggerRefreshButton();
        // The refresh button appears only when rounds are used up and the boss is still alive. For
        // example, remainRound 0 with hp 500 shows it, while hp 0 hides it.
        refeshButton.SetActiveButton(stageHolding.remainRound <= 0 && hp > 0);
    }

    private string GetEnergyCalculateToString(Stage stage)
    {
        return GetEnergyCalculate(stage).ToString();
    }

    /// <summary>
    /// Builds a calculator for the stage through StageVisitorFactory. The start methods use the
    /// same factory, so the cost shown matches the cost checked.
    /// </summary>
    private int GetEnergyCalculate(Stage stage)
    {
        StageCalculate stageCalculate = StageVisitorFactory.CreateStageCalculate(stage);
        return stageCalculate.GetCalculateEnergy();
    }

    private void SetBossDeath()
    {
        stamp.gameObject.SetActive(value: true);
        isCleared = true;
        iconStage.color = Color.grey;
    }

    /// <summary>
    /// Called by the refresh button after the server confirms a refresh, with the new round count.
    /// </summary>
    public void SetStageSpecialRefresh(int remainRound)
    {
        ResetRound(remainRound);
    }

    public void CreateSpecialButton(StageSpecial stageSpecial)
    {
        isDailyStage = false;
        stageHolding = stageSpecial;
        name = stageHolding.stageName;
        UI2DSprite component = gameObject.GetComponent<UI2DSprite>();
        stageButtonCollide = gameObject.GetComponent<BoxCollider>();
        stageButtonCollide.size = new Vector3(component.localSize.x, component.localSize.y + 20f, 0f);

        BossAndSpecialLevelButton the = gameObject.GetComponent<BossAndSpecialLevelButton>();
        the.stageHolding = stageHolding;

        UILabel component2 = MonoSingleton<GameObjectUtil>.Instance.FindChildGameObject(gameObject, "EnergyNumber").GetComponent<UILabel>();
        component2.text = GetEnergyCalculateToString(stageHolding);
        iconStage = MonoSingleton<GameObjectUtil>.Instance.FindChildGameObject(gameObject, "Icon").GetComponent<UI2DSprite>();
        iconStage.sprite2D = MonoInstance<SpriteSheetUtil>.Instance.GetSpriteByName(stageSpecial.regionName + "_Icon");
        UILabel component3 = MonoSingleton<GameObjectUtil>.Instance.FindChildGameObject(gameObject, "LevelName").GetComponent<UILabel>();
        component3.text = stageSpecial.stageName;
        component3 = MonoSingleton<GameObjectUtil>.Instance.FindChildGameObject(gameObject, "Description").GetComponent<UILabel>();
        stageButtonCollide.enabled = true;
        // Only Diamond Mine and Barbel Tower set a description. Any other region leaves the
        // Description label as it was and the collider enabled.
        switch (stageHolding.regionName)
        {
            case RegionName.DiamondMine:
                {
                    // Overwrites description with a localization key, which is looked up on the
                    // line below.
                    stageHolding.description = "special_stage_diamond_mine";
                    // A Diamond Mine stage with no rounds left becomes untappable.
                    if (stageHolding.remainRound <= 0)
                    {
                        stageButtonCollide.enabled = false;
                    }
                    component3.text = Localization.Get(stageHolding.description);
                    break;
                }
            case RegionName.BarbelTower:
                {
                    stageHolding.description = "special_stage_babel_tower";
                    // The localized Barbel Tower text is a format string that receives the stage's
                    // wave number.
                    component3.text = string.Format(Localization.Get(stageHolding.description), stageSpecial.wave);
                    break;
                }
        }
        UILabel component4 = MonoSingleton<GameObjectUtil>.Instance.FindChildGameObject(gameObject, "MaxRound").GetComponent<UILabel>();
        component4.text = "/ " + stageHolding.maxRound;
        round = MonoSingleton<GameObjectUtil>.Instance.FindChildGameObject(gameObject, "Round").GetComponent<UILabel>();
        round.text = stageHolding.remainRound.ToString();
        refeshButton = MonoSingleton<GameObjectUtil>.Instance.FindChildGameObject(gameObject, "RefeshButton").GetComponent<BossAndSpecialRefeshButton>();
        refeshButton.RegisterBossAndSpecialLevelButton(this);
        refeshButton.TriggerRefreshButton();
        // The refresh button shows when no rounds remain. The Diamond Mine check that follows
        // overrides this, so that region never offers a refresh here.
        refeshButton.SetActiveButton(stageSpecial.remainRound <= 0);
        if (stageHolding.regionName == RegionName.DiamondMine)
        {
            refeshButton.SetActiveButton(isActive: false);
        }
    }

    /// <summary>
    /// A daily stage has at most one round. isPlayed alone decides whether the collider is enabled
    /// and whether the round label reads 0 or 1.
    /// </summary>
    public void CreateDailyButton(PlayerStageDaily stageSpecial)
    {
        isDailyStage = true;
        stageDailyHolding = stageSpecial;
        name = stageDailyHolding.stageDaily.stageName;
        UI2DSprite component = gameObject.GetComponent<UI2DSprite>();
        stageButtonCollide = gameObject.GetComponent<BoxCollider>();
        stageButtonCollide.size = new Vector3(component.localSize.x, component.localSize.y + 20f, 0f);

        BossAndSpecialLevelButton the = gameObject.GetComponent<BossAndSpecialLevelButton>();
        the.stageDailyHolding = stageDailyHolding;

        UILabel component2 = MonoSingleton<GameObjectUtil>.Instance.FindChildGameObject(gameObject, "EnergyNumber").GetComponent<UILabel>();
        component2.text = GetEnergyCalculateToString(stageDailyHolding.stageDaily);
        iconStage = MonoSingleton<GameObjectUtil>.Instance.FindChildGameObject(gameObject, "Icon").GetComponent<UI2DSprite>();
        iconStage.sprite2D = MonoInstance<SpriteSheetUtil>.Instance.GetSpriteByName(RegionName.DailyDungeon + "_Icon");
        UILabel component3 = MonoSingleton<GameObjectUtil>.Instance.FindChildGameObject(gameObject, "LevelName").GetComponent<UILabel>();
        component3.text = stageSpecial.stageDaily.stageName;
        component3 = MonoSingleton<GameObjectUtil>.Instance.FindChildGameObject(gameObject, "Description").GetComponent<UILabel>();
        stageButtonCollide.enabled = !stageSpecial.isPlayed;
        System.TimeSpan startTimeSpan = stageDailyHolding.stageDaily.startTime;
        // "D2" pads to two digits, so 9 h 5 min becomes "09:05". Days and seconds of the TimeSpan
        // are dropped.
        string startTime = string.Format("{0:D2}:{1:D2}", startTimeSpan.Hours, startTimeSpan.Minutes);
        System.TimeSpan endTimeSpan = stageDailyHolding.stageDaily.endTime;
        string endTime = string.Format("{0:D2}:{1:D2}", endTimeSpan.Hours, endTimeSpan.Minutes);
        stageDailyHolding.stageDaily.description = string.Format(Localization.Get("special_stage_daily"), startTime, endTime);
        component3.text = Localization.Get(stageDailyHolding.stageDaily.description);
        UILabel component4 = MonoSingleton<GameObjectUtil>.Instance.FindChildGameObject(gameObject, "MaxRound").GetComponent<UILabel>();
        component4.text = "/ 1";
        round = MonoSingleton<GameObjectUtil>.Instance.FindChildGameObject(gameObject, "Round").GetComponent<UILabel>();
        round.text = stageSpecial.isPlayed ? "0" : "1";
        refeshButton = MonoSingleton<GameObjectUtil>.Instance.FindChildGameObject(gameObject, "RefeshButton").GetComponent<BossAndSpecialRefeshButton>();
        // Daily buttons never register with the refresh button; they only hide it.
        refeshButton.SetActiveButton(false);
    }

    /// <summary>
    /// Updates the model's round count and the label, reprices the refresh button and hides it.
    /// isAllowToRefresh is left unchanged.
    /// </summary>
    public void ResetRound(int remainRound)
    {
        stageHolding.remainRound = remainRound;
        round.text = stageHolding.remainRound.ToString();
        refeshButton.TriggerRefreshButton();
        refeshButton.SetActiveButton(false);
    }

    /// <summary>
    /// Also used as the retry action after a failed start, so a retry repeats the energy and round
    /// checks.
    /// </summary>
    public void ChooseStageLevel()
    {
        if (isDailyStage)
        {
            StartDailyDungeon();
        }
        else
        {
            StartStageSpecial();
        }
    }

    void StartDailyDungeon()
    {
        StageDaily activeStageDaily = stageDailyHolding.stageDaily;
        var gameManager = Main.GameManager;
        var playerEnergyValue = gameManager.player.energy.value;
        var energyOfStageCalculate = StageVisitorFactory.CreateStageCalculate(activeStageDaily).GetCalculateEnergy();
        // For example, with energy 12 and cost 10 the request goes ahead. With energy 8, the
        // no-energy popup receives 10 and 8.
        if (playerEnergyValue >= energyOfStageCalculate)
        {
            // If there is enough energy but the stage was already played, the method does nothing.
            if (!stageDailyHolding.isPlayed)
            {
                var loading = new APILoadingDialog();
                // The loading dialog stays up until the API callback arrives, and it is stopped
                // before the result is handled.
                loading.StartAPILoading();
                var request = new StageDailyStartRequest(activeStageDaily.stageDailyID);
                MonoSingleton<StageDailyAPI>.Instance.StageDailyStart(request, (int code, string message, StageStartData stageStartData) =>
                {
                    loading.StopAPILoading();
                    StageStartCallBack(code, message, stageStartData);
                });
            }
        }
        else
        {
            this.ShowPopupNoEnergy(energyOfStageCalculate, (int)playerEnergyValue);
        }
    }

    void StartStageSpecial()
    {
        var gameManager = Main.GameManager;
        var playerEnergyValue = gameManager.player.energy.value;
        var energyOfStageCalculate = StageVisitorFactory.CreateStageCalculate(stageHolding).GetCalculateEnergy();
        if (playerEnergyValue >= energyOfStageCalculate)
        {
            // With no rounds left, a caution popup appears and no request is sent.
            if (stageHolding.remainRound > 0)
            {
                // Blocks the refresh dialog while the start is pending. Only the "no round"
                // failure branch of StageStartCallBack restores it.
                isAllowToRefresh = false;
                var loading = new APILoadingDialog();
                loading.StartAPILoading();
                var request = new StageSpecialStartRequest(stageHolding.stageSpecialID, stageHolding.stageEventID);
                MonoSingleton<StageSpecialAPI>.Instance.StageSpecialStart(request, (int code, string message, StageStartData stageStartData) =>
                {
                    loading.StopAPILoading();
                    StageStartCallBack(code, message, stageStartData);
                });
            }
            else
            {
                AlertDialog.ShowCautionPopup(Localization.Get("dialog_no_round"), Localization.Get("dialog_no_round_detail"));
            }
        }
        else
        {
            this.ShowPopupNoEnergy(energyOfStageCalculate, (int)playerEnergyValue);
        }
    }

    /// <summary>
    /// Handles the start response for both daily and special stages in three ways: success starts
    /// play, "no round" shows a confirm popup, and any other code offers a retry.
    /// </summary>
    public void StageStartCallBack(int code, string message, StageStartData stageStartData)
    {
        if (API_Code.CodeIsSuccess(code))//Success
        {
            //Apply change since can be play stage
            var gameManager = Main.GameManager;
            var player = gameManager.player;
            // The player is updated from the start data first, so the energy label set below shows
            // the value after the cost.
            player.UpdatePlayer(stageStartData);

            Stage stageToPlay = (isDailyStage) ? (Stage)stageDailyHolding.stageDaily : (Stage)stageHolding;

            // Resolves the reward objects for the item IDs the server returned for this run.
            var listAddReward = stageToPlay.GetRewardsByItemIDs(stageStartData.itemIDs);
            Main.GameManager.gameScence.SetGameSence(stageToPlay, listAddReward);
            MonoInstance<StatusBar>.Instance.SetEnergyLabel((int)player.energy.value, player.baseLevelStatus.maxEnergy);
            MonoInstance<HomeSceneController>.Instance.ChangeToGamePlayScene();
        }
        //special api normal case : no round
        else if (StageSpecialMethodStart.Code.CodeIsNotHaveRoundToPlay(code))
        {
            var title = DialogMessageUtil.GetErrorTitle(DialogMessageUtil.DialogType.LoadingFailedAndConfirm);
            var codeErrorMessage = DialogMessageUtil.GetCodeErrorMessage(code);
            var apiErrorMessage = DialogMessageUtil.GetApiErrorMessage(DialogMessageUtil.DialogType.LoadingFailedAndConfirm, message);
            AlertDialog.ShowConfirmPopup(title, codeErrorMessage, apiErrorMessage, () =>
            {
                // This is the only path that re-enables refreshing after a start attempt.
                isAllowToRefresh = true;
            });
        }
        //incase API error.
        else
        {
            // Retrying reruns ChooseStageLevel, which repeats the energy and round checks before
            // sending a new request.
            var retryButtonAction = new AlertDialog.AnimateFinishedDelegate(() =>
            {
                this.ChooseStageLevel();
            });

            var retryWithOnlyConfirmMessageBox = new System.Action(() =>
            {
                APIAlertDialog.ShowWithConfirmButtonAction(code, message, retryButtonAction);
            });

            // The shared handler gets a confirm-only retry box. If it does not handle the code, a
            // yes/no retry dialog is shown instead.
            var handledUsingDefaultAPIHandler = MonoSingleton<CheckDefaultAPIHelper>.Instance.CheckAndHandleDefaultSyncAPICode(code, message, retryWithOnlyConfirmMessageBox);
            if (!handledUsingDefaultAPIHandler)
            {
                APIAlertDialog.ShowWithYesNoButtonAction(code, message, retryButtonAction);
            }
        }
    }

    /// <summary>
    /// The list order is the stage cost first, then the player's energy.
    /// </summary>
    public void ShowPopupNoEnergy(int energyOfStageCalculate, int playerEnergyValue)
    {
        PurchaseAlertDialog.Show(
            AlertDialog.DialogType.NoEnergy,
            new List<object> { energyOfStageCalculate, playerEnergyValue });
    }

    private IEnumerator UpdateBossTime()
    {
        // The loop never ends on its own. Unity stops it when the GameObject is deactivated or
        // destroyed, and WaitForSeconds follows scaled game time.
        while (true)
        {
            yield return new WaitForSeconds(1f);
            time.text = MonoSingleton<TimeUtil>.Instance.GetTimeSpan(TimeManager.Now, endTime);
        }
    }
}
