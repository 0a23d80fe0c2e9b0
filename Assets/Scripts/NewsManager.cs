/*
 * Records in player prefs when the news was last shown and reports whether that was today.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class NewsManager : MonoBehaviour 
{

	private const string PLAYER_PREF_NEWS_TIME_STAMP_KEY = "NewsTimeStamp";

	[HideInInspector]
	public bool isInGameShow;

	[HideInInspector]
	public bool isShowToday;

	[HideInInspector]
	public List<News> news = new List<News>();

	public void GetTime()
	{
		if (PlayerPrefsUtil.HasKey(PLAYER_PREF_NEWS_TIME_STAMP_KEY)) 
		{
			DateTime oldTime = DateTimeUtils.SafetyParse(PlayerPrefsUtil.GetString(PLAYER_PREF_NEWS_TIME_STAMP_KEY));
			// Compares calendar dates only. With no stored key, isShowToday keeps its previous
			// value.
			isShowToday = TimeManager.Now.Date == oldTime.Date;
		}
	}

	public void SetTime()
	{
		PlayerPrefsUtil.SetString(PLAYER_PREF_NEWS_TIME_STAMP_KEY, DateTimeUtils.ConvertToStringFormat(TimeManager.Now));
	}
}
