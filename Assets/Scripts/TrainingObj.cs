/*
 * Runs one training track, chosen by type, in the training scene: it shows the current level, the
 * gain at the next level, the price and the duration, and it drives the two-step server flow.
 * OnClickTrainButton checks coins and opens a confirmation whose yes runs OnSubmitTraining. A
 * successful submit stores a finish-time model and subscribes the progress and diamond labels to
 * its onChange. Once the training is flagged complete, the accept button appears, and
 * OnIncreaseTraining has the server apply the level and then refreshes this panel and the scene.
 * Player and timer data are read again through type-keyed properties on every access.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class TrainingObj : MonoBehaviour
{
	public GameObject trainDuty;

	public GameObject trainingButton;

	public GameObject acceptButton;

	public UILabel trainProgress;

	public UILabel trainningTime;

	public UILabel trainningPrice;

	public UILabel trainningFinishPrice;

	public UILabel trainningTitle;

	public UILabel trainningNext;

	public UILabel trainningNextNum;

	public UILabel trainningNow;

	public TrainingType type;

	/// <summary>
	/// Set by CalculateDiamond from the remaining time and shown by UpdateDiamondLabel.
	/// </summary>
	public int diamondPrice;

	/// <summary>
	/// Awake reads this map with the panel's type through the indexer, so a type not listed here
	/// throws KeyNotFoundException in Awake.
	/// </summary>
	private readonly Dictionary<TrainingType, AnalyticAction> anlyticActionDict = new Dictionary<TrainingType, AnalyticAction>
	{
		{
			TrainingType.LifeUp,
			AnalyticAction.Train_HP
		},
		{
			TrainingType.MgRate,
			AnalyticAction.Train_MG
		},
		{
			TrainingType.Attack,
			AnalyticAction.Train_Atack
		},
		{
			TrainingType.CoinRate,
			AnalyticAction.Train_Coin
		},
		{
			TrainingType.CriticalRate,
			AnalyticAction.Train_Critical
		},
		{
			TrainingType.HealRate,
			AnalyticAction.Train_Heal
		},
		{
			TrainingType.GuardianRate,
			AnalyticAction.Train_Guardian
		}
	};

	private AnalyticAction anlyticAction;

	/// <summary>
	/// A non-null model means a training of this type has been submitted and has not yet been
	/// turned into a level.
	/// </summary>
	private TimeModel timeModel
	{
		get
		{
			return Main.PG_TimeManager.trainingTimeModelDict[type];
		}
	}

	private TrainingLevel playerTrainingLevel
	{
		get
		{
			return Main.GameManager.player.trainings.GetPlayerTrainingLevelByType(type);
		}
	}

	private PlayerTrainingData playerTrainingData
	{
		get
		{
			return Main.GameManager.player.trainings.GetPlayerTrainingDataByType(type);
		}
	}

	private void Awake()
	{
		UIEventListener.Get(trainingButton).onClick = OnClickTrainButton;
		// Wrapped in a lambda because onClick passes a GameObject and OnIncreaseTraining takes no
		// arguments.
		UIEventListener.Get(acceptButton).onClick = delegate
		{
			OnIncreaseTraining();
		};
		anlyticAction = anlyticActionDict[type];
	}

	/// <summary>
	/// Chooses between three states. With a timer that is complete, it shows the accept button.
	/// With a timer still running, it shows progress and subscribes to the timer. With no timer, it
	/// shows time and price. The accept button is hidden first, so only the complete state shows
	/// it.
	/// </summary>
	public void OpenTrainer()
	{
		acceptButton.SetActive(false);
		SetTrainningBox();
		if (timeModel.IsNotNull())
		{
			if (Main.TrainningManager.GetTrainingComplete(type))
			{
				CompleteTrainning();
			}
			else
			{
				trainingButton.SetActive(false);
				trainDuty.SetActive(true);
				SetTimeModelOnChange();
			}
			return;
		}
		SetTrainningTime();
		SetTrainningPrice();
		trainDuty.SetActive(false);
	}

	public void SetTrainningTime()
	{
		TrainingLevel trainingLevel = playerTrainingLevel;
		trainningTime.text = MonoSingleton<TimeUtil>.Instance.GetTimeSpan((int)trainingLevel.timeToTrain);
	}

	public void SetTrainningPrice()
	{
		TrainingLevel trainingLevel = playerTrainingLevel;
		// The top level equals the count minus one. With 11 level entries, level 10 hides the
		// train button and leaves the price label untouched.
		if ((int)trainingLevel.level == Main.TrainningManager.modelContainer.GetLevelListCountByType(type) - 1)
		{
			trainingButton.SetActive(false);
			return;
		}
		trainingButton.SetActive(true);
		trainningPrice.text = ((int)trainingLevel.price).ToCurrency();
		trainingButton.GetComponent<BoxCollider>().enabled = true;
		trainingButton.GetComponent<UIButton>().state = UIButtonColor.State.Normal;
	}

	public void SetTrainningBox()
	{
		TrainingLevel trainingLevel = playerTrainingLevel;
		// The lookup at level+1 returns null at the top level. The title shows level over count
		// minus one, as in "LV 3/10".
		TrainingLevel levelFromTypeAndLevel = Main.TrainningManager.GetLevelFromTypeAndLevel(type, (int)trainingLevel.level + 1);
		string arg = string.Concat(trainingLevel.level, "/", (Main.TrainningManager.modelContainer.GetLevelListCountByType(type) - 1));
		trainningTitle.text = (Localization.Get(trainningTitle.name) + " LV " + arg).ToUpper();
		trainningNow.text = Localization.Get("train_now") + " " + trainingLevel.value;
		if (levelFromTypeAndLevel.IsNull())
		{
			trainningNext.text = Localization.Get("skill_max");
			trainningNextNum.gameObject.SetActive(false);
			return;
		}
		// The label shows the gain and not the next value. For example, a next value of 120
		// against a current 100 shows 20.
		int num = (int)levelFromTypeAndLevel.value - (int)trainingLevel.value;
		trainningNextNum.text = num.ToCurrency();
		// While training, both timer labels are filled now instead of waiting for the next
		// onChange.
		if (timeModel.IsNotNull())
		{
			UpdateTrainProgressText();
			CalculateDiamond();
		}
	}

	public void OnClickTrainButton(GameObject button)
	{
		TrainingLevel trainingLevel = playerTrainingLevel;
		int num = (int)trainingLevel.price;
		// Equal coins are enough; the server can still refuse in OnSubmitTraining.
		if ((int)Main.GameManager.player.playerCoin >= num)
		{
			string text = Localization.Get(trainningTitle.name);
			object[] array = new object[1];
			int level = (int)trainingLevel.level;
			// The dialog names the target level, so a player at LV 4 sees "LV 5".
			array[0] = text + " LV " + (level + 1);
			string tutorialContent = string.Format(Localization.Get("dialog_trainning_accept"), array);
			string yesButtonText = string.Format(Localization.Get("dialog_trainning_accept_detial"), num.ToCurrency());
			TutorialAlertDialog.ShowYesNoPopup(tutorialContent, yesButtonText, OnSubmitTraining);
		}
		else
		{
			PurchaseAlertDialog.Show(AlertDialog.DialogType.NoCoin, new List<object>
			{
				num.ToCurrency(),
				((int)Main.GameManager.player.playerCoin).ToCurrency()
			});
		}
	}

	public void OnIncreaseTraining()
	{
		APILoadingDialog apiLoading = new APILoadingDialog();
		apiLoading.StartAPILoading();
		PlayerTrainingData playerTrainingData = this.playerTrainingData;
		TrainingSubmitAndIncreaseRequest requestData = new TrainingSubmitAndIncreaseRequest(playerTrainingData.id);
		// Keeps the loading dialog up until the callback. On failure, the default helper gets the
		// code first; if it does not handle it, a yes/no retry dialog appears. A retry calls this
		// method again with a new request.
		MonoSingleton<TrainingAPI>.Instance.Increase(requestData, delegate(int code, string message, TrainingIncreaseData trainingIncreaseData)
		{
			apiLoading.StopAPILoading();
			if (API_Code.CodeIsSuccess(code))
			{
				// The completion flag is cleared before OpenTrainer runs, because OpenTrainer
				// checks it whenever a time model exists.
				Main.TrainningManager.ClearFlagTrainingComplete(type);
				Main.GameManager.player.UpdatePlayer(trainingIncreaseData);
				OpenTrainer();
				SetTrainingBoxComplete();
				MonoInstance<TrainingSceneController>.Instance.playerInformation.Init();
				MonoInstance<TrainingSceneController>.Instance.VictoryAnimation();
				Main.AchievementManager.CheckShowBanner(trainingIncreaseData.unlockedAchievements);
			}
			else
			{
				AlertDialog.AnimateFinishedDelegate retryButtonAction = delegate
				{
					OnIncreaseTraining();
				};
				Action callback = delegate
				{
					APIAlertDialog.ShowWithConfirmButtonAction(code, message, retryButtonAction);
				};
				bool handled = MonoSingleton<CheckDefaultAPIHelper>.Instance.CheckAndHandleDefaultSyncAPICode(code, message, callback);
				if (!handled)
				{
					APIAlertDialog.ShowWithYesNoButtonAction(code, message, retryButtonAction);
				}
			}
		});
	}

	public void OnSubmitTraining()
	{
		APILoadingDialog apiLoading = new APILoadingDialog();
		apiLoading.StartAPILoading();
		PlayerTrainingData playerTrainingData = this.playerTrainingData;
		TrainingSubmitAndIncreaseRequest requestData = new TrainingSubmitAndIncreaseRequest(playerTrainingData.id);
		// The submit callback follows the same loading and retry pattern as OnIncreaseTraining,
		// and adds a separate dialog for a not-enough-coin code.
		MonoSingleton<TrainingAPI>.Instance.Submit(requestData, delegate(int code, string message, TrainingSubmitData trainingSubmitData)
		{
			apiLoading.StopAPILoading();
			if (API_Code.CodeIsSuccess(code))
			{
				// The time model is built before UpdatePlayer, so the duration comes from the
				// level data as it stood before the submit data is applied. OpenTrainer then finds
				// the model and shows the in-progress state.
				SetTimeModel(trainingSubmitData.PlayerTraining.timeStamp);
				Main.GameManager.player.UpdatePlayer(trainingSubmitData);
				OpenTrainer();
				MonoInstance<TrainingSceneController>.Instance.SetPlayerInformationAnimation();
				MonoInstance<StatusBar>.Instance.SetCoinLabel((int)Main.GameManager.player.playerCoin);
				MonoInstance<TrainingSceneController>.Instance.UpdateTrainingIcon();
				Main.AnalyticManager.Send(AnalyticCategory.Training, anlyticAction, playerTrainingData.trainingLevel.level.ToString());
				Main.LocalnotificationManager.PushNotification(type);
				if (Main.TutorialManager.IsValidTutorialState())
				{
					Main.TutorialManager.NextSequence();
				}
			}
			else if (TrainingLevelMethodSubmit.Code.CodeIsNotEnoughCoin(code))
			{
				ShowAlertDialogNotEnoughCoin();
			}
			else
			{
				AlertDialog.AnimateFinishedDelegate retryButtonAction = delegate
				{
					OnSubmitTraining();
				};
				Action callback = delegate
				{
					APIAlertDialog.ShowWithConfirmButtonAction(code, message, retryButtonAction);
				};
				bool handled = MonoSingleton<CheckDefaultAPIHelper>.Instance.CheckAndHandleDefaultSyncAPICode(code, message, callback);
				if (!handled)
				{
					APIAlertDialog.ShowWithYesNoButtonAction(code, message, retryButtonAction);
				}
			}
		});
	}

	private void SetTimeModel(string timeStamp)
	{
		// Finish time is the unescaped server timestamp plus timeToTrain seconds, so a start of
		// 12:00:00 with 3600 gives 13:00:00.
		string input = timeStamp.UnEscapeString();
		DateTime dateTime = DateTimeUtils.SafetyParse(input);
		DateTime finishTime = dateTime.AddSeconds((int)playerTrainingLevel.timeToTrain);
		Main.TrainningManager.AddTrainingTimeModel(finishTime, type);
		SetTimeModelOnChange();
	}

	public void SetTimeModelOnChange()
	{
		timeModel.onChange += UpdateTrainProgressText;
		timeModel.onChange += CalculateDiamond;
	}

	private void ShowAlertDialogNotEnoughCoin()
	{
		PurchaseAlertDialog.Show(AlertDialog.DialogType.NoCoin, new List<object>
		{
			((int)playerTrainingLevel.price).ToCurrency(),
			((int)Main.GameManager.player.playerCoin).ToCurrency()
		});
	}

	private void UpdateTrainProgressText()
	{
		string timeSpan = TimeUtil.GetTimeSpan(timeModel.remainingTime);
		trainProgress.text = timeSpan;
	}

	public void CalculateDiamond()
	{
		int remainTimeSecond = (int)timeModel.remainingTime.TotalSeconds;
		diamondPrice = GetCalculateDiamondPrice(remainTimeSecond);
		UpdateDiamondLabel();
	}

	/// <summary>
	/// A ceiling division with a floor of 1. At 60 seconds per diamond: 120 s gives 2; 125 s gives
	/// 2 with a remainder of 5, so 3; 0 s gives 0, which is raised to 1. A negative value also ends
	/// at 1.
	/// </summary>
	public static int GetCalculateDiamondPrice(int remainTimeSecond)
	{
		int num = remainTimeSecond / PGConstants.TRAINING_QUICK_FINISH_SECONDS_PER_DIAMOND;
		if (remainTimeSecond % PGConstants.TRAINING_QUICK_FINISH_SECONDS_PER_DIAMOND > 0)
		{
			num++;
		}
		return Mathf.Max(num, 1);
	}

	public void UpdateDiamondLabel()
	{
		trainningFinishPrice.text = diamondPrice.ToCurrency();
	}

	/// <summary>
	/// The complete state: only the accept button is visible, and it leads to OnIncreaseTraining.
	/// </summary>
	public void CompleteTrainning()
	{
		trainingButton.SetActive(false);
		acceptButton.SetActive(true);
		trainDuty.SetActive(false);
	}

	/// <summary>
	/// Refreshes the labels after a level is applied, and advances the tutorial only when it waits
	/// on "Training_4".
	/// </summary>
	public void SetTrainingBoxComplete()
	{
		SetTrainningPrice();
		SetTrainningBox();
		SetTrainningTime();
		trainDuty.SetActive(false);
		MonoInstance<TrainingSceneController>.Instance.UpdateTrainingIcon();
		TutorialManager tutorialManager = Main.TutorialManager;
		if (tutorialManager.IsValidTutorialState() && tutorialManager.GetCurrentTutorialSequenceKey() == "Training_4")
		{
			tutorialManager.NextSequence();
		}
	}
}
