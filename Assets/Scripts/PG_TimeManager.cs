/*
 * Runs the game's countdowns as TimeModel objects, which a coroutine updates with the current time
 * every half second while onReadyToCounter is true. Energy and per-training models are also kept
 * in named slots so they can be cleared by kind. The travel and secret shop models renew
 * themselves at each midnight. Sync fetches event data from the server and passes its time to
 * SetSefetyTime; on failure it shows an alert whose retry calls Sync again.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PG_TimeManager : TimeManager {

    public TimeModel energyTimeModel { get; set; }

    public TimeModel travelShopTimeModel;

    public TimeModel secretShopTimeModel;

	/// <summary>
	/// One slot per training type, null when none is tracked. ClearTrainingModel reads by key, so a
	/// type missing here throws KeyNotFoundException.
	/// </summary>
	public Dictionary<TrainingType, TimeModel> trainingTimeModelDict = new Dictionary<TrainingType, TimeModel>()
    {
        { TrainingType.Attack, null },
        { TrainingType.LifeUp, null },
        { TrainingType.HealRate, null },
        { TrainingType.MgRate, null },
        { TrainingType.GuardianRate, null },
        { TrainingType.CriticalRate, null },
        { TrainingType.CoinRate, null }
    };

    private List<TimeModel> timeModels = new List<TimeModel>();
    
    public bool onReadyToCounter = true;

    public bool onTimeSync = false;
    private bool nowShowAlert = false;

    private void Start() {

        StartCoroutine("AllUpdateTime");
    }

    private IEnumerator AllUpdateTime() 
    {
        while (true)
        {
            if (onReadyToCounter)
            {
                // Iterates over a copy because, during the loop, a finishing model's onFinish
                // removes it from timeModels and shop models add new ones. Changing the list being
                // enumerated would throw.
                new List<TimeModel>(timeModels).ForEach(timeModel => timeModel.UpdateRemainingTime(Now));
            }

            yield return new WaitForSeconds(0.5f);
        }
    }

    public void AddTimeModel(TimeModel timeModel)
    {
        // Models added here drop themselves from the list when they finish.
        timeModel.onFinish += () => RemoveTimeModel(timeModel);
        timeModels.Add(timeModel);
    }

    public void RemoveTimeModel(TimeModel timeModel)
    {
        timeModels.Remove(timeModel);
    }

    public void AddShopTimeModel()
    {
        AddTravelShopTimeModel();
        AddSecretShopTimeModel();
    }

    private void AddTravelShopTimeModel()
    {
        var endDateTime = GetShopEndTime();
        // Ends at the next midnight. When it finishes, it asks the open ShopController for data
        // again if the travel shop is showing, then schedules a fresh model for the following
        // midnight.
        var travelShopTimeModel = new TimeModel(endDateTime, Now, () =>
        {
            if(Main.GameManager.onScene == GameManager.Scene.Shop)
            {
                var currentShop = MonoInstance<ShopController>.Instance;
                if(currentShop.type == ShopType.Travel)
	            {
                    currentShop.GetShopData(ShopType.None, false);
	            }
            }
            AddTravelShopTimeModel();
        }, null);

        this.travelShopTimeModel = travelShopTimeModel;
        // Added directly rather than through AddTimeModel, so no removal handler is attached here.
        timeModels.Add(travelShopTimeModel);
    }

    private void AddSecretShopTimeModel()
    {
        var endDateTime = GetShopEndTime();
        var secretShopTimeModel = new TimeModel(endDateTime, Now, () =>
        {
            if (Main.GameManager.onScene == GameManager.Scene.Shop)
            {
                var currentShop = MonoInstance<ShopController>.Instance;
                if (currentShop.type == ShopType.Secret)
                {
                    currentShop.GetShopData(ShopType.None, false);
                }
            }
            AddSecretShopTimeModel();
        }, null);

        this.secretShopTimeModel = secretShopTimeModel;
        timeModels.Add(secretShopTimeModel);
    }

    private DateTime GetShopEndTime()
    {
        // Hard Code
        var tomorrow = Now.AddDays(1f);
        // Midnight at the start of tomorrow: at 23:10 on the 4th this returns 00:00 on the 5th.
        return new DateTime(tomorrow.Year, tomorrow.Month, tomorrow.Day);
    } 

    public void AddTrainingTimeModel(TimeModel trainingTimeModel , TrainingType trainingType )
    {
        AddTimeModel(trainingTimeModel);
        trainingTimeModelDict[trainingType] = trainingTimeModel;
    }
	
    public void ClearTrainingModel(TrainingType trainingType)
    {

        var timeModel = trainingTimeModelDict[trainingType];
        // A slot that is already null is passed to List.Remove, which finds nothing and returns
        // false.
        RemoveTimeModel(timeModel);
        trainingTimeModelDict[trainingType] = null;
    }

    public void SetEnergyTimeModel(TimeModel energyTime) {
        energyTimeModel = energyTime;
        AddTimeModel(energyTime);
    }

    public void ClearEnergyModel() {
        RemoveTimeModel(energyTimeModel);
        energyTimeModel = null;
    }

    public void ClearAllTimeModel()
    {
        ClearEnergyModel();
        EnumUtil.GetListOfEnum<TrainingType>().ForEach(trainingType =>
        {
            ClearTrainingModel(trainingType);
        });
        // After the per-kind clears, the remaining models, including both shop countdowns, are
        // dropped. Shop timers stay stopped until AddShopTimeModel runs again.
        timeModels.Clear();
        onReadyToCounter = true;
    }

    public void Sync() {
        
        // While an error alert is open, further Sync calls do nothing until its retry button
        // resets the flag.
        if(!nowShowAlert) {
            var apiLoading = new APILoadingDialog();
            // Starts the loading indicator only when no sync is in flight, but the request is sent
            // either way.
            if(!onTimeSync) {
                apiLoading.StartAPILoading();
                onTimeSync = true;
            }
            MonoSingleton<EventAPI>.Instance.GetEventData((code, message, eventData) =>
            {
            apiLoading.StopAPILoading();
            onTimeSync = false;
            if(API_Code.CodeIsSuccess(code)) {
                Singleton<EventContainer>.Instance.UpdateEventData(eventData);
                SetSefetyTime(eventData.now);

            }
            else {
                nowShowAlert = true;
                AlertDialog.AnimateFinishedDelegate retryButtonAction = () =>
                {
                    nowShowAlert = false;
                    Sync();
                }; 

                var RunAlert = new System.Action(() => 
                {
                    APIAlertDialog.ShowWithConfirmButtonAction(code, message, retryButtonAction);
                });

                // The helper is given RunAlert for the codes it handles; when it returns false,
                // the alert is shown here instead.
                var isSyncError = MonoSingleton<CheckDefaultAPIHelper>.Instance.CheckAndHandleDefaultSyncAPICode(code, message, RunAlert );
                if(!isSyncError)
                    APIAlertDialog.ShowWithConfirmButtonAction(code, message, retryButtonAction);

                    }

                });      
            }
		}
}
