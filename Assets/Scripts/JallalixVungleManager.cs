using UnityEngine;

// Plays the rewarded ads and tells the button that asked for one how it ended.
public class JallalixVungleManager : MonoSingleton<JallalixVungleManager>
{
	private const string ANDROID_APP_ID = "jallalix_android";
	private const string IOS_APP_ID = "jallalix_ios";

	/// <summary>
	/// Must be set by the asking button before PlayAds, because OnAdFinished calls it without a
	/// null check.
	/// </summary>
	public IVungleButton instance;

	private void Awake()
	{
		Vungle.init(ANDROID_APP_ID, IOS_APP_ID);
		Vungle.onAdFinishedEvent += OnAdFinished;
	}

	public bool CheckAdsStatus()
	{
		return Vungle.isAdvertAvailable();
	}

	public void PlayAds()
	{
		Vungle.playAd();
	}

	private void OnAdFinished(AdFinishedEventArgs args)
	{
		// Only a completed view counts as success; a skipped or failed ad calls OnVungleFail.
		if (args.IsCompletedView)
		{
			instance.OnVungleComplete();
		}
		else
		{
			instance.OnVungleFail();
		}
	}
}
