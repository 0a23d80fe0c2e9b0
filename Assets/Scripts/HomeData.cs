/*
 * Holds the parsed home reply. guardian starts as an empty list, so replies that skip guardian
 * parsing still give callers a list rather than null.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using System;
using System.Collections.Generic;
using UnityEngine;

public class HomeData
{
	public int coin;
	public int diamond;
	public int dailyLoginCount;
    public DateTime dailyLoginTimeStamp;
	public PlayerInventories inventory;

	public int questNotifyCount;
	public int inboxNotifyCount;
	public int socialNotifyCount;

    public List<Guardians> guardian = new System.Collections.Generic.List<Guardians>();
}
