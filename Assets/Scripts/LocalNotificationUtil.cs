/*
 * Schedules a local notification under an id, to fire after the given seconds with a white tint.
 */
using System;
using UnityEngine;

public class LocalNotificationUtil : MonoInstance<LocalNotificationUtil>
{
	public void Push(int id, string title, string body, int seconds)
	{
		LocalNotification.SendNotification(id, TimeSpan.FromSeconds(seconds), title, body, new Color32(255, 255, 255, 255));
	}
}
