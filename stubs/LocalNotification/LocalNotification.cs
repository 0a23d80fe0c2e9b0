// Stand-in for the local notification plugin: class LocalNotification. Nothing is shown on a device here; each scheduled
// notification is recorded (by id, replacing an earlier one with the same id) and logged; cancelling removes it.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class LocalNotification
{
	public sealed class Scheduled
	{
		public int id;
		public DateTime fireTime;
		public string title;
		public string body;
		public Color32 color;
	}

	static readonly Dictionary<int, Scheduled> scheduled = new Dictionary<int, Scheduled>();

	public static void SendNotification(int id, TimeSpan delay, string title, string body, Color32 color)
	{
		var n = new Scheduled { id = id, fireTime = DateTime.Now + delay, title = title, body = body, color = color };
		lock (scheduled) scheduled[id] = n;
		Debug.Log($"LocalNotification {id} scheduled in {delay}: {title} - {body}");
	}

	// The notification scheduled under that id, or null.
	public static Scheduled Find(int id)
	{
		lock (scheduled) return scheduled.TryGetValue(id, out var n) ? n : null;
	}

	public static void CancelNotification(int id)
	{
		bool removed;
		lock (scheduled) removed = scheduled.Remove(id);
		if (removed) Debug.Log($"LocalNotification {id} cancelled");
	}
}
