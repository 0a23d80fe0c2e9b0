/*
 * Shows the daily login bonus dialog at most once per day, outside the tutorial, using the
 * isShowDailyLoginToday preference. Init sends day counts up to 7 to ShowDialog and higher counts
 * to ShowPassAll. Both fill objList thumbs by index from DailyLoginModelContainer. ShowDialog
 * animates today's stamp, sets the preference and then works through the guardian level-up queue
 * before wiring the close button, while ShowPassAll stamps every thumb and sets the preference at
 * once.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using System;

public class DailyLoginController : MonoBehaviour
{
	public List<DailyLoginThumb> objList;
	public GameObject closeButton;
	public GameObject widget;

	static Action<DailyLoginThumb> aff;

	public void Init ()
	{
		if (!Main.TutorialManager.IsValidTutorialState ()) {
			// Above day 7, every thumb is shown as already passed instead of animating today's
			// stamp.
			bool skipStampShow = Main.GameManager.player.dailyLogin.dayCount > 7;
			bool isShowDailyLoginToday = PlayerPrefsUtil.GetBool("isShowDailyLoginToday");
			if (!isShowDailyLoginToday) {
				if (!skipStampShow) {
					ShowDialog ();
				}else{
					ShowPassAll ();
				}
			}
		}
	}

	void ShowDialog ()
	{
		widget.SetActive (true);
		widget.transform.localScale = Vector3.zero;
		TweenScale.Begin (widget, 0.2f, Vector3.one);
		var dailyDatas = Singleton<DailyLoginModelContainer>.Instance.dailyLoginDataList;
		// objList is indexed by the data index, so it needs at least as many thumbs as there are
		// reward days.
		for (var i = 0; i < dailyDatas.Count; i++) {
			var thumb = objList [i];
			thumb.Init (dailyDatas [i]);
			// Earlier days get a static stamp: with dayCount 3, indices 0 and 1 are stamped and
			// index 2 is left for the animation.
			if (Main.GameManager.player.dailyLogin.dayCount - 1 > i) {
				objList [i].SetPassStamp ();
			}
		}

		var day = Main.GameManager.player.dailyLogin.dayCount - 1;
		bool isShowDailyLoginToday = PlayerPrefsUtil.GetBool("isShowDailyLoginToday");

        Main.AnalyticManager.Send(AnalyticCategory.Daily_Login_Bonus, AnalyticAction.Receive_Bonus, Main.GameManager.player.dailyLogin.dayCount.ToString());

		if (!isShowDailyLoginToday) {
			StartCoroutine (StartAnimateStamp (day));
		}
	}

	void ShowPassAll ()
	{
		widget.SetActive (true);
		widget.transform.localScale = Vector3.zero;
		TweenScale.Begin (widget, 0.2f, Vector3.one);
		var dailyDatas = Singleton<DailyLoginModelContainer>.Instance.dailyLoginDataList;
		for (var i = 0; i < dailyDatas.Count; i++) {
			var thumb = objList [i];
			thumb.Init (dailyDatas [i]);
		}
		objList.ForEach(x=>x.SetPassStamp());
		UIEventListener.Get (closeButton).onClick += closeDialog;

        this.SetIsShowDailyLoginToday();
	}

    void SetIsShowDailyLoginToday(){
        
        PlayerPrefsUtil.SetBool("isShowDailyLoginToday",true);
		PlayerPrefsUtil.Commit();
        Debug.Log("SET DailyLogIn Show");
    } 
	void closeDialog(GameObject go) {
		Hide ();
	}

	IEnumerator StartAnimateStamp(int day) {
		yield return new WaitForSeconds (1);
		objList [day].SetStamp (true);
		// Waits for the stamp's scale tween to finish before dimming the thumb as claimed.
		yield return new WaitForSeconds (objList [day].stamp.GetComponent<TweenScale> ().duration);
		objList [day].SetClaimed ();
		Main.NotificationManager.NotifyButtonToUpdate (NotificationManager.ButtonType.Inventory);
		MonoInstance<StatusBar>.Instance.UpdateStatusBarFromPlayer();
        SetIsShowDailyLoginToday();

		CheckGuardianLevelUp();
	}
	public void CheckGuardianLevelUp(){
		var levelUpList = Main.GuardianManager.guardianLevelUpList;

		if(levelUpList.Count > 0){
			var levelUpBean = levelUpList[0];	
			levelUpList.RemoveAt(0);

			// Each dialog's callback calls back in here, so queued level-ups are shown one at a
			// time in list order.
			GuardianLevelUpDialog dialog = new GuardianLevelUpDialog((int)levelUpBean.guardian.refID, levelUpBean.oldLevel, levelUpBean.guardian.guardianLevel, delegate() {
				CheckGuardianLevelUp();
			});
			dialog.Show(true);
		}else{
			// The close button is wired only after the queue is empty, so in this path the dialog
			// cannot be closed while level-ups are pending.
			UIEventListener.Get (closeButton).onClick += closeDialog;	
		}
	}

	void Hide ()
	{
		var tween = TweenScale.Begin (widget, 0.2f, Vector3.zero);
		// oneShot drops the callback after it runs once, so later tweens on widget do not
		// deactivate it again.
		tween.AddOnFinished (new EventDelegate (delegate {
			widget.gameObject.SetActive (false);
		}) { oneShot = true });
	}
}
