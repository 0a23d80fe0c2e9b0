/*
 * Handles three tracking events. Each one is only written to the Unity log with its event name and
 * parameters: the level, the price with content type and ID, or the tutorial's success.
 */
using UnityEngine;

// AppsFlyer is an outside tracking service: the events are logged.
public static class AppsFlyerEventUtil
{
	public static void AFLevelAchieved(string level)
	{
		Debug.Log("[AppsFlyer] af_level_achieved level=" + level);
	}

	public static void AFSpentCredits(float price, string contentType, string contentID)
	{
		Debug.Log("[AppsFlyer] af_spent_credits price=" + price + " content_type=" + contentType + " content_id=" + contentID);
	}

	public static void AFTutorialCompletion(bool success)
	{
		Debug.Log("[AppsFlyer] af_tutorial_completion success=" + success);
	}
}
