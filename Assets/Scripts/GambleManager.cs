/*
 * Runs a bonus-wheel round. Init orders the bonuses, animates the panel open and arms the spin
 * button; a spin starts the wheel and gets the result, picked locally during the tutorial or
 * requested from the stage API with retries. When a result arrives the wheel is told to finish
 * after a short delay, and RetryOrContinue offers a paid respin that drops the won bonus and
 * rescales the others' chances. SendBack hands every result gathered since Init to the caller's
 * callback once, and three flags let a resume from pause restart an interrupted step.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using Debug = UnityEngine.Debug;
using Random = UnityEngine.Random;
using Mathf = UnityEngine.Mathf;

public class GambleManager : MonoBehaviour
{
    //PANEL
    public GambleDisplay wheel;
    public GameObject spin;
    public GameObject basePanel;
    public GameObject retryBtn;
    public GameObject continueBtn;
    public GameObject retryContinuePanel;
    public UILabel retrySpinCost;
    /// <summary>
    /// Working list of the bonuses shown on the wheel; respins remove entries from it and rewrite
    /// their chances.
    /// </summary>
    List<Bonus> useList;

    public delegate void GetBonusCallBack( List<Bonus> myBonus );
    public event GetBonusCallBack GetBonusItem;

    private const float WAIT_SPIN_API_CALL_BACK = 1.5f; //second
    private const int BOOST_SPIN_COST = 10;
    private Bonus currentBonus;
    /// <summary>
    /// Collects the result of each spin since the last Clear and is passed whole to the callback.
    /// </summary>
    private List<Bonus> getBonusFromServer;
    /// <summary>
    /// These three flags record where a spin stands so OnApplicationPause can resume it.
    /// </summary>
    private bool isGetCallBack;
    private bool isSpinning;
    private bool isRequestPending;
    /// <summary>
    /// Counts consecutive failed result requests; reset on success or when the player retries from
    /// the error dialog.
    /// </summary>
    private int retiesCounter;
    /// <summary>
    /// Number of paid respins since Init; selects the price tier in RetryOrContinue.
    /// </summary>
    private int retriedSpinCount;

    #region STEP 1
    public void Init(List<Bonus> bonusList, GetBonusCallBack sendCallBack)
    {
        this.Clear();
        // The wheel works on a new list of the values returned by Clone, then ordered and colored
        // by SetColorToBonus.
        List<Bonus> bonusListClone = bonusList.Select(bonus => (Bonus)bonus.Clone()).ToList();
        bonusListClone.ForEach(x => Debug.Log(" BONUS " + x.name + "   CHANCE"+ x.chance + "  type  " + x.type));
        this.useList = this.SetColorToBonus(bonusListClone);

        GetBonusItem = sendCallBack;

        // The panel is shrunk to zero, held there for 0.1 s, then grown to full size over 0.2 s;
        // only after that is the wheel filled and the spin button enabled.
        this.transform.localScale = Vector3.zero;
        TweenScale tw = TweenScale.Begin(gameObject, 0.1f, Vector3.zero);
        EventDelegate del = new EventDelegate(() =>
        {
            TweenScale _tw = TweenScale.Begin(gameObject, 0.2f, Vector3.one);
            EventDelegate _del = new EventDelegate(() =>
            {


                wheel.Init(this.useList,false);
                spin.GetComponent<BoxCollider>().enabled = true;
                // Clear removes this handler before it is added here, so repeated Init calls leave
                // a single subscription.
                UIEventListener.Get(this.spin).onClick += StartSpinNormal;
                
                if (MonoInstance<GamePlayController>.Instance.isTutorial && Main.TutorialManager.GetCurrentTutorialSequenceKey() == "GamePlay_25")
                {
                    Main.TutorialManager.NextSequence();
                }
            });
            _del.oneShot = true;
            _tw.AddOnFinished(_del);
        });
        del.oneShot = true;
        tw.AddOnFinished(del);
    }

    private void Clear()
    {
        this.retriedSpinCount = 0;
        getBonusFromServer = new List<Bonus>();
        retryContinuePanel.SetActive(false);
        basePanel.SetActive(true);
        wheel.ClearSpirte();
        wheel.pin.transform.rotation = Quaternion.Euler(Vector3.zero);
        GetBonusItem = null;
        UIEventListener.Get(this.spin).onClick -= StartSpinNormal;
        SetButtonEnable(true);
    }
    #endregion
    #region STEP 2

    /// <summary>
    /// Hides the base panel, locks the spin button and starts the wheel, then gets the result
    /// locally during the tutorial or from the server otherwise.
    /// </summary>
    public void GoSpin()
    {
        basePanel.SetActive(false);
        isSpinning = true;
        isGetCallBack = false;
        spin.GetComponent<BoxCollider>().enabled = false;
        wheel.StartSpin();
        if(!Main.GameManager.player.isTutorialComplete)
        {
            GetTutorialResult();
        }else
        {
            GetResult();
        }
    }
    public void StartSpinNormal(GameObject button)
    {
        // Does nothing until the tutorial is complete; RetrySpin also comes through here with a
        // null button.
        if (Main.GameManager.player.isTutorialComplete)
        {
            this.SetButtonEnable(false);
            GoSpin();
        }
        
    }
    #endregion

    #region STEP 3
    /// <summary>
    /// Restores the wheel parts hidden by HideDisplayPanel and fires the callback with all
    /// collected results; because the callback is cleared afterwards, a second call only animates
    /// and resets the panels.
    /// </summary>
    public void SendBack()
    {
        TweenScale tw = TweenScale.Begin(gameObject, 0.1f, Vector3.zero);

        wheel.wheelPanel.gameObject.SetActive(true);
        wheel.titleBord.gameObject.SetActive(true);

        retryContinuePanel.SetActive(false);
        if (GetBonusItem.IsNotNull())
        {
            MonoSingleton<GameObjectUtil>.Instance.DestroyAllChildren(wheel.pieContainer);
            GetBonusItem(getBonusFromServer);
            GetBonusItem = null;
        }
    }

    public void HideDisplayPanel()
    {
        wheel.wheelPanel.gameObject.SetActive(false);
        wheel.titleBord.gameObject.SetActive(false);
    }

    public void GetTutorialResult()
    {
        // During the tutorial FakeBonusResultType returns Buff, so the first Buff entry in useList
        // becomes the result.
        BonusTreasureType treasureType = this.FakeBonusResultType(this.useList);
        Bonus picked = this.useList.Find(x => x.type == treasureType);
        getBonusFromServer.Add(picked);
        this.wheel.pickedBonus = picked;
        isGetCallBack = true;
        SendCallBackToDisplay();
    }

    public void GetResult()
    {
        StageTreasureGetRequest param = new StageTreasureGetRequest();
        isRequestPending = true;
        var currentStageChoose = Main.GameManager.gameScence.stageChoose;
        var currentWave = MonoInstance<GamePlayController>.Instance.manageEnemy.wave;
        // The request carries the stage bonus ID of the enemy entry whose index equals the current
        // wave.
        param.stageBonusID = (int)currentStageChoose.enemyList.Find(enemy => enemy.index == currentWave).stageBonusID;

        MonoSingleton<StageAPI>.Instance.StageTreasureGet(param, (code, message, treasureGetData) =>
        {
            if (API_Code.CodeIsSuccess(code))
            {
                var stage = Main.GameManager.gameScence.stageChoose;
                // The server's treasure ID is mapped back to a bonus of the current wave;
                // currentBonus is the useList entry with the same id, which a respin later
                // removes.
                var bonus = stage.GetBonusByStageBonusTreasureID(currentWave, treasureGetData.stageBonusTreasureID);
                this.wheel.pickedBonus = bonus;
                currentBonus = useList.Find(x => x.id == bonus.id);
                getBonusFromServer.Add(bonus);

                Main.GameManager.player.UpdatePlayer(treasureGetData);
                Main.AchievementManager.CheckShowBanner(treasureGetData.unlockedAchievements, null);

                retiesCounter = 0;
                isRequestPending = false;
                isGetCallBack = true;
                SendCallBackToDisplay();

            }
            else
            {
                // Failures are retried quietly after one second until the counter reaches the
                // maximum; with a maximum of 3, the first three failures retry and the fourth
                // shows the dialog.
                if (retiesCounter >= PGConstants.API_RETRIES_MAXIMUM_TIME)
                {
                    AlertDialog.AnimateFinishedDelegate retryButtonAction = () =>
                    {
                        retiesCounter = 0;
                        WaitOneSecondToCallGetResult();
                    };

                    System.Action defaultAPIDefaultCodeAction = () =>
                    {
                        APIAlertDialog.ShowWithConfirmButtonAction(code, message, retryButtonAction);
                    };

                    // The helper gets the dialog action as its default and returns whether it
                    // handled the code; when it did not, the dialog is shown here.
                    var isHandSpecialAPIDefaultCode = MonoSingleton<CheckDefaultAPIHelper>.Instance.CheckAndHandleDefaultSyncAPICode(code, message, defaultAPIDefaultCodeAction);
                    if (!isHandSpecialAPIDefaultCode)
                    {
                        APIAlertDialog.ShowWithConfirmButtonAction(code, message, retryButtonAction);
                    }
                }
                else
                {
                    retiesCounter++;
                    WaitOneSecondToCallGetResult();
                }
            }
        });
    }

    public void WaitOneSecondToCallGetResult()
    {
        // Invoke finds the method by name, so GetResult must keep that name.
        base.Invoke("GetResult", 1);
    }
    #endregion

    #region STEP 4
    public void RetryOrContinue()
    {
        MonoInstance<GamePlayController>.Instance.SetStatusBarForGamePlay();
        this.retryContinuePanel.SetActive(true);
        this.retryBtn.GetComponent<BoxCollider>().enabled = true;
        this.continueBtn.GetComponent<BoxCollider>().enabled = true;

        // These starting values stay in use once retriedSpinCount is past 2: a cost of 1 and the
        // second-round analytics action.
        var cost = 1;
        var action = AnalyticAction.Spin_Again_2nd_Round;
        switch (retriedSpinCount)
        {
            case 0:
                action = AnalyticAction.Spin_Again_2nd_Round;
                cost = PGConstants.TREASURE_RESPIN_PRICE_FIRST;
                break;
            case 1:
                action = AnalyticAction.Spin_Again_3rd_Round;
                cost = PGConstants.TREASURE_RESPIN_PRICE_SECOND;
                break;
            case 2:
                action = AnalyticAction.Spin_Again_4th_Round;
                cost = PGConstants.TREASURE_RESPIN_PRICE_THIRD;
                break;
        }

        Main.AnalyticManager.Send(AnalyticCategory.Gameplay, action, Main.AnalyticManager.GetAnalyticStageChooseString());

        this.retrySpinCost.text = string.Format(Localization.Get("game_spin_again"), cost.ToCurrency());

        // Handlers are assigned rather than added, so each call replaces the previous ones. A
        // retry only goes ahead when the diamond balance covers the cost; otherwise the no-diamond
        // dialog opens and SetBackButton runs when it finishes.
        UIEventListener.Get(this.retryBtn).onClick = (GameObject go) =>
        {
            if ((int)Main.GameManager.player.playerDiamond >= cost)
            {
                RetrySpin();
            }
            else
            {
                List<object> parameters = new List<object>() {cost.ToCurrency(), ((int)Main.GameManager.player.playerDiamond).ToCurrency() };
                PurchaseAlertDialog.Show(AlertDialog.DialogType.NoDiamond, parameters 
                    ,new AlertDialog.AnimateFinishedDelegate(SetBackButton), null );
            }
        };
        UIEventListener.Get(this.continueBtn).onClick = (GameObject go) =>
        {
            SendBack();
        };
    }

    /// <summary>
    /// Shows the status bar for buying diamonds; its back button hides the bar again, and opening
    /// the purchase panel makes the escape key press that same back button.
    /// </summary>
    private void SetBackButton()
    {
        MonoInstance<GamePlayController>.Instance.SetActiveStatusBar(true);
        MonoInstance<StatusBar>.Instance.AddAndResetOnClickToPurchaseBackButton((button) =>
        {
            MonoInstance<GamePlayController>.Instance.SetActiveStatusBar(false);
        });

        MonoInstance<StatusBar>.Instance.AddOnClickToOpenPurchasePanelButton((button) =>
        {
            MonoInstance<GamePlayController>.Instance.keyEscape = delegate ()
            {
                UIEventListener.Get(MonoInstance<StatusBar>.Instance.purchaseBackButton.gameObject).onClick(MonoInstance<StatusBar>.Instance.purchaseBackButton.gameObject);
            };
        });
    }

    public void RetrySpin()
    {
        // Incrementing first makes the next RetryOrContinue quote the next price tier.
        retriedSpinCount++;
        retryBtn.GetComponent<BoxCollider>().enabled = false;
        continueBtn.GetComponent<BoxCollider>().enabled = false;
        // The bonus just won leaves the wheel, and the remaining chances are rescaled to add up to
        // about 100 before the wheel is rebuilt.
        useList.Remove(currentBonus);
        useList = this.SpreadPercent(useList);
        wheel.Init(useList, true);
        retryContinuePanel.SetActive(false);
        
        this.StartSpinNormal(null);
    }
    #endregion

    #region STEP 5
    public void SendCallBackToDisplay()
    {
        // With isSpinning cleared, a later resume from pause no longer restarts this step.
        isSpinning = false;
        base.StartCoroutine(SetFinalSpinToDisplay());
    }
    IEnumerator SetFinalSpinToDisplay()
    {
        // After the wait the wheel's second-phase tween is set to run once, and when it finishes
        // FinalSpin is called a single time.
        yield return new WaitForSeconds(WAIT_SPIN_API_CALL_BACK);
        wheel.secondPhase.style = UITweener.Style.Once;
        EventDelegate secondFinish = new EventDelegate(() =>
        {
            wheel.FinalSpin();
        });
        secondFinish.oneShot = true;
        wheel.secondPhase.AddOnFinished(secondFinish);
    }

    void OnApplicationPause(bool status)
    {
        // Only a resume during a spin does anything: a received result restarts the display step,
        // and a missing one is requested again unless a request is already out.
        if (status || !isSpinning)
        { return; }
        if (isGetCallBack)
        { SendCallBackToDisplay(); }
        else if (!isRequestPending)
        { GetResult(); }
    }
    #endregion

    #region BONUS CALCULATION
    /// <summary>
    /// Algorithm for spread chance when player retries again.
    /// This function will calculate new percent and return it back to the list
    /// </summary>
    List<Bonus> SpreadPercent(List<Bonus> bonusList)
    {
        // Sums the chances, then rewrites each bonus's chance in place as its rounded share of
        // 100; for chances 30, 20 and 10 the total is 60 and the results are 50, 33 and 17.
        List<Bonus> boostedList = new List<Bonus>();
        int currentPercent = 0;
        bonusList.ForEach(bonus => {
            Debug.Log("BONUS CHANCE " + bonus.chance);
            currentPercent += bonus.chance;
            boostedList.Add(bonus);
        });
        boostedList.ForEach(bonus =>
        {
            bonus.chance = Mathf.RoundToInt((float)(bonus.chance * 100) / currentPercent);
            Debug.Log("BONUS CHANCE" + bonus.chance);
        });
        return boostedList;
    }

    void SetButtonEnable(bool isActive)
    {
        spin.GetComponent<BoxCollider>().enabled = isActive;
    }
    /// <summary>
    /// Orders the bonuses by priority and gives each one the wheel's pie color for its position.
    /// The last one picked is marked as the rarest.
    /// </summary>
    List<Bonus> SetColorToBonus(List<Bonus> bonus)
    {
        // Works as a selection sort by descending priority, starting each round from a placeholder
        // of priority -1; the strict comparison keeps the earlier bonus on ties, so priorities 2,
        // 5 and 1 come out as 5, 2, 1 with pie colors 0, 1 and 2.
        List<Bonus> remain = new List<Bonus>(bonus);
        List<Bonus> result = new List<Bonus>();

        int round = remain.Count;

        for (int i = 0; i < round ; i++)
        {
            Bonus rare = new BonusBuff();
            rare.priority = -1;

            remain.ForEach(val => {
                if (val.priority > rare.priority)
                {
                    rare = val;
                    if (i == round - 1)
                    { rare.isRariest = true; }
                }
            });

            rare.color = wheel.GetPieColor(i);
            result.Add(rare);

            remain.Remove(rare);
        }
        return result;
    }
    #endregion

    /// <summary>
    /// While the tutorial is incomplete the result is Buff; otherwise each entry's type has the
    /// same odds whatever its chance, and the exclusive upper bound of Random.Range keeps the index
    /// inside the list.
    /// </summary>
    BonusTreasureType FakeBonusResultType(List<Bonus> bonusList)
    {
        if (!Main.GameManager.player.isTutorialComplete)
        {
            return BonusTreasureType.Buff;
        }

        List<BonusTreasureType> pullList = new List<BonusTreasureType>();

        foreach (Bonus bonus in bonusList)
        {
            pullList.Add(bonus.type);
        }

        int treasureIndex = Random.Range(0, pullList.Count);

        return pullList[treasureIndex];
    }
}
