/*
 * Loads the home screen's server data in a fixed order behind a loading dialog: HomeAPI first,
 * then EventAPI, with 0.05 seconds between calls. Only after the last call succeeds does it
 * refresh notifications, the inbox count, news, events and server messages. A failed call shows an
 * error dialog whose retry runs the same call again.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

public class HomeSceneLoadAPI : MonoInstance<HomeSceneLoadAPI> {
	private const float WAIT_TIME_BETWEEN_API = 0.05f; // 0.05

	private Queue<IAPI_DataCallback> apiMethodPromiseQueue;
	private IAPI_DataCallback currentApiMethodPromise;
	private APILoadingDialog loadingDialog;

	public InboxButtonController inboxButtonController;
	public NewsPopupController newsController;

	#region Implement IAPI_DataMethod
	private void DequeueApiMethodPromiseQueue() {
		if (apiMethodPromiseQueue.Count > 0) {
			currentApiMethodPromise = apiMethodPromiseQueue.Dequeue();
		}
	}
	#endregion

	#region Unity Standard Method
	protected override void Awake() {
		base.Awake();
		// Awake dequeues HomeAPI into currentApiMethodPromise, leaving only EventAPI queued.
		apiMethodPromiseQueue = new Queue<IAPI_DataCallback>(new List<IAPI_DataCallback> {
			MonoSingleton<HomeAPI>.Instance,
			MonoSingleton<EventAPI>.Instance
		});
		DequeueApiMethodPromiseQueue();
	}

	private void Start() {
		loadingDialog = new APILoadingDialog();

		loadingDialog.StartAPILoading();
		LoadAPI_DataSeqeunce();
	}
	#endregion

	private void LoadAPI_DataSeqeunce() {
		Action onSuccess = OnLoadApiSuccess;
		Action loadingComplete = OnLoadingComplete;
		// Trace: HomeAPI is current with one item queued, so its success goes to OnLoadApiSuccess.
		// That dequeues EventAPI and leaves the queue empty. On the next pass, EventAPI's success
		// goes to OnLoadingComplete.
		var checkQueue = apiMethodPromiseQueue.Count > 0;
		Action onSuccessAction = checkQueue ? onSuccess : loadingComplete;
		CurrentApiMethodGetData(onSuccessAction);
	}

	private void CurrentApiMethodGetData(Action onSuccess) {
		// Failure does not dequeue, so currentApiMethodPromise still names the call that failed.
		currentApiMethodPromise.DataCallback().Done(onSuccess, OnLoadingApiFail);
	}

	private void OnLoadApiSuccess() {
		DequeueApiMethodPromiseQueue();
		StartWaitTimeBetweenApi();
	}

	private void StartWaitTimeBetweenApi() {
		Action callback = LoadAPI_DataSeqeunce;
		// The coroutine is started by name, so renaming WaitTimeBetweenApi needs this string
		// changed too.
		StartCoroutine("WaitTimeBetweenApi", callback);
	}

	private void OnLoadingApiFail(Exception exception) {
		if (exception.IsNotNull()) {
			if (exception is DataMethodException) {
				DataMethodException dataMethodException = exception as DataMethodException;
				Debug.LogError("dataMethodException.Code: " + dataMethodException.Code);

				CheckAndHandleErrorOfMethod(dataMethodException.Code, dataMethodException.Message);
			} else if (exception is MemberMethodException) {
				MemberMethodException memberDataMethodException = exception as MemberMethodException;
				Debug.LogError("memberDataMethodException.Code: " + memberDataMethodException.Code);

				CheckAndHandleErrorOfMethod((int)memberDataMethodException.Code, memberDataMethodException.Message);
			}
		} else {
			// With no exception object, a generic 500 alert is shown and no retry action is
			// attached.
			var errorCode = 500;
			Debug.LogError("errorCode: " + errorCode);
			APIAlertDialog.ShowWithConfirmButtonAction(errorCode, "OnLoadingApiFail");
		}
	}

	#region Check API Code
	private void CheckAndHandleErrorOfMethod(int code, string message) {
		AlertDialog.AnimateFinishedDelegate retryButtonAction = () => {
			// Retry re-runs the sequence from the current, failed call rather than from the start.
			LoadAPI_DataSeqeunce();
		};
		CheckAndHandleErrorToShowAlertDialog(code, message, retryButtonAction);
	}

	private void CheckAndHandleErrorToShowAlertDialog(int code, string message, AlertDialog.AnimateFinishedDelegate retryButtonAction) {
		Action alertErrorCodeButtonWithDefaultRetryAction = () => {
			APIAlertDialog.ShowWithConfirmButtonAction(code, message, retryButtonAction);
		};
		var handledDefaultCode = MonoSingleton<CheckDefaultAPIHelper>.Instance.CheckAndHandleDefaultSyncAPICode(code, message, alertErrorCodeButtonWithDefaultRetryAction);
		// The shared helper handles common codes itself and gets the retry alert as a fallback.
		// Only codes it does not handle show the retry alert directly here.
		if (!handledDefaultCode) {
			APIAlertDialog.ShowWithConfirmButtonAction(code, message, retryButtonAction);
		}
	}
	#endregion

	#region Handle Wait Time
	private IEnumerator WaitTimeBetweenApi(Action callback) {
		yield return new WaitForSeconds(WAIT_TIME_BETWEEN_API);
		callback();
	}
	#endregion

	private void OnLoadingComplete() {
		loadingDialog.StopAPILoading();

		Main.NotificationManager.SendCallBackToNotificationButton();
		UpdateInboxLabel();
		newsController.Init();

		MonoInstance<EventController>.Instance.Setup();
		MonoInstance<ServerMessageController>.Instance.Init();
	}

	public void UpdateInboxLabel() {
		inboxButtonController.UpdateCountLabel();
	}
}
