using System;
using UnityEngine;

// The game's clock: the server's time, kept as an offset from the device's clock.
public class TimeManager : MonoBehaviour
{
	private static TimeSpan serverOffset = TimeSpan.Zero;

	public static DateTime Now
	{
		get { return DateTime.Now + serverOffset; }
	}

	/// <summary>
	/// A server time of 10:00:05 on a device reading 10:00:00 keeps Now five seconds ahead.
	/// </summary>
	public static void SetSefetyTime(DateTime serverNow)
	{
		serverOffset = serverNow - DateTime.Now;
	}
}
