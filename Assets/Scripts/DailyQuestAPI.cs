/// <summary>
/// Each Claim makes a fresh DailyQuestMethodClaim, and that object's request coroutine runs on this
/// component.
/// </summary>
public class DailyQuestAPI : MonoSingleton<DailyQuestAPI>
{
	public void Claim(DailyQuestClaimRequest request, DailyQuestMethodClaim.ClaimCallback callback)
	{
		new DailyQuestMethodClaim { monoBehaviour = this }.Claim(request, callback);
	}
}
