/*
 * Schedules and cancels device local notifications for free gacha, energy, daily dungeon and
 * training timers, using each NotificationType value as the notification id. PushNotification
 * works out a delay from player state and TimeManager.Now and hands it to LocalNotification. The
 * training overload goes through PushTraining to LocalNotificationUtil, and RegisterNoti hands
 * bulk registration to NotificationClass. Every push reads through Main.GameManager.player, so the
 * player must be loaded first.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LocalnotificationManager : MonoBehaviour {

    /// <summary>
    /// Values double as the integer notification ids passed to LocalNotification, so changing one
    /// changes which scheduled notification a send or cancel addresses.
    /// </summary>
    public enum NotificationType {
        MagicGacha = 1,
        GoldGacha = 2,
        Energy = 3,
        DailyDungeon = 4,
        Training_Attack = 5,
        Training_Hp = 6,
        Training_Mg = 7,
        Training_Guar = 8,
        Training_Coin = 9,
        Training_Heal = 10,
        Training_Crit = 11,
        Test = 12
    }

    public void RegisterNoti() {
		var noti = new NotificationClass ();
		noti.EnergyNoti ();
		noti.MagicGachaNoti ();
		noti.GoldGachaNoti ();
		noti.DailyDungeonNoti ();
        noti.TrainingNoti();
    }

	private void PushAll() {
	}

	/// <summary>
	/// Coroutine that waits for the end of the frame, then cancels ids 1 through 11, which cover
	/// every NotificationType except Test (12).
	/// </summary>
	IEnumerator CancelAllNoti() {
        Debug.Log("Cancel all local notification");
        PushAll();
		yield return new WaitForEndOfFrame ();
		LocalNotification.CancelNotification (1);
		LocalNotification.CancelNotification (2);
		LocalNotification.CancelNotification (3);
		LocalNotification.CancelNotification (4);
		LocalNotification.CancelNotification (5);
		LocalNotification.CancelNotification (6);
		LocalNotification.CancelNotification (7);
		LocalNotification.CancelNotification (8);
		LocalNotification.CancelNotification (9);
		LocalNotification.CancelNotification (10);
		LocalNotification.CancelNotification (11);
		yield return null;
	}

	public void PushNotification(NotificationType type) {
		switch (type) {
			case NotificationType.GoldGacha:
				if (Main.GameManager.player.freeGacha.IsNotNull ()) {
					// Minutes left until the free gold gacha: last use timestamp plus the
					// cooldown, minus now. Example: used at 10:00 with a 3600 s cooldown and now
					// 10:20 gives 40. A cooldown already over gives zero or less, and nothing is
					// scheduled.
					double Min = Main.GameManager.player.freeGacha.GetTimeStamp (GachaType.Gold).AddSeconds (PGConstants.FREE_GOLD_GACHA_TIME).Subtract (TimeManager.Now).TotalMinutes;
					if (Min > 0.0d) {		
						LocalNotification.SendNotification ((int) type, 
							                                    System.TimeSpan.FromMinutes (Min), 
							                                    Localization.Get ("local_noti_head_magic"), 
							                                    Localization.Get ("local_noti_body_gold_gacha"), 
							                                    new Color32 (255, 255, 255, 255));
					}
				}
				break;
			
			case NotificationType.MagicGacha:
				if (Main.GameManager.player.freeGacha.IsNotNull ()) {					
					// Same computation as the gold case, with the magic cooldown.
					double Min = Main.GameManager.player.freeGacha.GetTimeStamp (GachaType.Magic).AddSeconds (PGConstants.FREE_MAGIC_GACHA_TIME).Subtract (TimeManager.Now).TotalMinutes;
					if (Min > 0.0d) {					
						LocalNotification.SendNotification ((int) type, 
							                                    System.TimeSpan.FromMinutes (Min),
							                                    Localization.Get ("local_noti_head_magic"),
							                                    Localization.Get ("local_noti_body_magic_gacha"), 
							                                    new Color32 (255, 255, 255, 255));
					}
				}
				
				break;
			
			case NotificationType.Energy:				
				// Fires one full restore period after now; current energy is not read.
				LocalNotification.SendNotification ((int) type,
					                                    System.TimeSpan.FromSeconds (Main.GameManager.GlobalParameters.ENERGY_RESTORE_TIME_SEC),
					                                    Localization.Get ("local_noti_head_energy"),
					                                    Localization.Get ("local_noti_body_energy"), 
					                                    new Color32 (255, 255, 255, 255));
				break;

			case NotificationType.DailyDungeon:
				//Get next dungeon

				Player player = Main.GameManager.player;
				int days;
				List<StageDaily> stagesUnlocked;
				
				
				// Date-only value for today at midnight; later steps add whole days and then 12
				// hours, so the notification lands at noon.
				int month = TimeManager.Now.Month;
				int year = TimeManager.Now.Year;
				int day = TimeManager.Now.Day;
				DateTime time = new DateTime (year, month, day);
				
				int i, j;
				int count = 0;
				// Day of year: days in months 1..month, minus the current month's length, plus the
				// day. Example: 5 March in a non-leap year gives 31+28+31 - 31 + 5 = 64.
				for (i = 1; i <= month; ++i) {
					count += DateTime.DaysInMonth (year, i);
				}
				i = count - DateTime.DaysInMonth (year, month) + day;



				// Checks today and the next five days. A count past 365 wraps back by 365 before
				// its weekday is taken from 1 January of the current year.
				for (j = 0; j <= 5; ++j) {
					days = i + j;
					if (days > 365)
						days -= 365;
					
					// The player's daily stages whose weekday matches the day being checked.
					stagesUnlocked = player.stages.playerStageDailyList.FindAll (daily => daily.stageDaily.dayOfWeek == new DateTime (year, 1, 1).AddDays (days - 1).DayOfWeek).ConvertAll (daily => daily.stageDaily);
					for (int k = 0; k < stagesUnlocked.Count; k++) {
						time = time.AddDays (j);
						// A matching stage not marked as played today schedules the notification
						// for noon of the shifted date, or nothing if that noon has passed. The
						// return then skips the cancel below.
						if (!player.stages.playerStageDailyList.Exists (daily => daily.stageDaily == stagesUnlocked[k] && daily.isPlayed && time.Date == TimeManager.Now.Date))
						{
							var trigger = time.AddHours (12d) - TimeManager.Now;
							if (trigger.TotalMinutes > 0) {
								LocalNotification.SendNotification((int)type,
									trigger, 
									Localization.Get("local_noti_head_daily_dungeon"), 
									Localization.Get("local_noti_body_daily_dungeon"), new Color32(255, 255, 255, 255));
							}
							return;
						}
					}
				}

				// Reached only when none of the six days yields an unplayed stage, so any pending
				// daily dungeon notification is removed.
				LocalNotification.CancelNotification ((int) type);
				break;

			case NotificationType.Test:
				LocalNotification.SendNotification ((int)type, System.TimeSpan.FromSeconds (15), "test", "test", new Color32 (255, 255, 255, 255));
				break;
		}
	}

    /// <summary>
    /// Maps each training type to its own notification id; other values do nothing.
    /// </summary>
    public void PushNotification(TrainingType type)
    {
        switch(type)
        {
            case TrainingType.Attack:
                PushTraining(NotificationType.Training_Attack, TrainingType.Attack);
                break;
            
            case TrainingType.LifeUp:
                PushTraining(NotificationType.Training_Hp, TrainingType.LifeUp);
                break;

            case TrainingType.MgRate:
                PushTraining(NotificationType.Training_Mg, TrainingType.MgRate);
                break;

            case TrainingType.GuardianRate:
                PushTraining(NotificationType.Training_Guar, TrainingType.GuardianRate);
                break;

            case TrainingType.CoinRate:
                PushTraining(NotificationType.Training_Coin, TrainingType.CoinRate);
                break;

            case TrainingType.HealRate:
                PushTraining(NotificationType.Training_Heal, TrainingType.HealRate);
                break;

            case TrainingType.CriticalRate:
                PushTraining(NotificationType.Training_Crit, TrainingType.CriticalRate);
                break;
        }
    }

    private void PushTraining(NotificationType type, TrainingType trainType)
    {
        PlayerTrainings playerTrainings = Main.GameManager.player.trainings;
        // Nothing is pushed unless some training is running.
        if(playerTrainings.CheckIsTraining() == false)
        {
            return;
        }
        PlayerTrainingData playerTraining =  playerTrainings.GetPlayerTrainingDataByType(trainType);
        if(true == playerTraining.IsNotNull() && playerTraining.isTraining)
        {
            Debug.Log("TIME TO TRAIN " + playerTraining.trainingLevel.timeToTrain);
            // timeToTrain is truncated to int when passed to LocalNotificationUtil.
            MonoInstance<LocalNotificationUtil>.Instance.Push((int)type, Localization.Get("local_noti_head_training"), Localization.Get("local_noti_body_training"), (int)playerTraining.trainingLevel.timeToTrain);
        }
    }

    /// <summary>
    /// Formats only the hours and minutes components and drops whole days: 1 day 2 h 5 min gives
    /// "02:05".
    /// </summary>
    string GetShortTimebyTimeSpan(TimeSpan ts) {
		return string.Format("{0:00}:{1:00}", ts.Hours, ts.Minutes);
	}
}
