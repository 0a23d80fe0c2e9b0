using System;
using System.Collections.Generic;
using UnityEngine;

// The game's clock: the server's time, kept as an offset from the device's clock.
public class TimeManager : MonoBehaviour
{
	private static TimeSpan serverOffset = TimeSpan.Zero;

	private static readonly Queue<Action> finishedCallbacks = new Queue<Action>();

	public static DateTime Now
	{
		get { return DateTime.Now + serverOffset; }
	}

	public static void SetSefetyTime(DateTime serverNow)
	{
		serverOffset = serverNow - DateTime.Now;
	}

	// Time models finish while the time models are being updated; their callbacks run after, on the next frame.
	public static void CallAfterUpdate(Action callback)
	{
		finishedCallbacks.Enqueue(callback);
	}

	protected virtual void Update()
	{
		while (finishedCallbacks.Count > 0)
		{
			finishedCallbacks.Dequeue()();
		}
	}
}
