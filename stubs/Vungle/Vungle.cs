// Stand-in for the Vungle ads SDK for Unity (class Vungle): no ads here. An ad is always ready, and playing one
// starts and ends at once as fully watched (onAdStartedEvent, then onAdFinishedEvent with IsCompletedView = true).
using System;

public class AdFinishedEventArgs : EventArgs
{
	public bool WasCallToActionClicked { get; set; }
	public bool IsCompletedView { get; set; }
	public double TimeWatched { get; set; }
	public double TotalDuration { get; set; }
}

public class Vungle
{
	private const double AdSeconds = 15;
	public static event Action onAdStartedEvent;
	public static event Action<AdFinishedEventArgs> onAdFinishedEvent;
	public static event Action<bool> adPlayableEvent;

	public static bool IsInitialized { get; private set; }

	public static void init(string androidAppId, string iosAppId, string winAppId = "")
	{
		IsInitialized = true;
		adPlayableEvent?.Invoke(true);
	}
	public static bool isAdvertAvailable() => true;
	public static void playAd()
	{
		onAdStartedEvent?.Invoke();
		onAdFinishedEvent?.Invoke(new AdFinishedEventArgs { IsCompletedView = true, TimeWatched = AdSeconds, TotalDuration = AdSeconds });
		adPlayableEvent?.Invoke(true);
	}
	public static void onPause() { }
	public static void onResume() { }
}
