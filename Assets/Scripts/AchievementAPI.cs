/// <summary>
/// Runs a claim through a new AchievementMethodClaim whose coroutine runs on this singleton.
/// </summary>
public class AchievementAPI : MonoSingleton<AchievementAPI>
{
	public void Claim(AchievementClaimRequest request, AchievementMethodClaim.ClaimCallback callback)
	{
		new AchievementMethodClaim { monoBehaviour = this }.Claim(request, callback);
	}
}
