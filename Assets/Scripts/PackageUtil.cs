using UnityEngine;

public static class PackageUtil
{
	// Whether an app on the device handles the URL's scheme (Android: com.unity3d.player.UnityPlayer canOpenUrl).
	public static bool CanOpenUrl(string url)
	{
		// using releases the Java class reference when the call returns.
		using (AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
		{
			AndroidJavaObject activity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
			return activity.Call<bool>("canOpenUrl", url);
		}
	}
}
