/*
 * Singleton holder for the daily login reward list; SetData replaces the list reference that the
 * login dialog reads by index.
 */
using UnityEngine;
using System.Collections.Generic;

public class DailyLoginModelContainer : Singleton<DailyLoginModelContainer>
{

	public List<DailyLoginData> dailyLoginDataList { get; private set; }

	public void SetData (List<DailyLoginData> data)
	{
		this.dailyLoginDataList = data;
	}
}
