/*
 * Client for the member.achievement.claim call. Claim stores the callback, builds a form with the
 * default fields and the level ID, and starts RequestData on monoBehaviour, which must be set
 * first. Every result path in the two overrides ends in the stored callback. Claim data is passed
 * only for a 2xx answer whose result parsed.
 */
using System;

public class AchievementMethodClaim : MemberAPI_Method
{
	public class Code : API_Code
	{
		public const int INVALID_MEMBER_ACHIEVEMENT_LEVEL_ID = 300;
		public const int ALREADY_CLAIMED = 301;
	}

	public delegate void ClaimCallback(int code, string message, AchievementClaimData achievementClaimData = null);

	public ClaimCallback callback { get; set; }

	public override string methodName
	{
		get { return "member.achievement.claim"; }
	}

	public void Claim(AchievementClaimRequest request, ClaimCallback callback)
	{
		// The callback is kept on the instance because the answer arrives later, in the overrides.
		this.callback = callback;

		var form = new WWWRequestForm();
		AddDefaultToServerRequestForm(form);
		form.AddField("memberAchievementLevelID", request.memberAchievementLevelID);

		var wwwRequest = new WWWRequest(monoBehaviour, methodServerUrl, form);
		monoBehaviour.StartCoroutine(RequestData(wwwRequest));
	}

	public override void ValidateServerRequestForm(ServerRequestForm serverRequestForm)
	{
		base.ValidateServerRequestForm(serverRequestForm);
		ValidateServerRequestFormByKey(serverRequestForm, "memberAchievementLevelID");
	}

	public override void OnRequestDataSuccess(int code, string message, JSONObject result)
	{
		if (API_Code.CodeIsSuccess(code))
		{
			AchievementClaimData claimData = null;
			try
			{
				JSONObject jsonMember = result["member"];
				claimData = new AchievementClaimData
				{
					playerAchievements = MemberMethodDataParser.GetPlayerAchievements(jsonMember),
					memberReward = new MemberReward(jsonMember)
				};
			}
			catch (Exception e)
			{
				// If parsing a 2xx answer fails, the code becomes 500 and claimData stays null.
				code = 500;
				message = e.Message;
			}
			callback(code, message, claimData);
		}
		else
		{
			callback(code, message);
		}
	}

	public override void OnRequestDataFailed(int code, string message)
	{
		callback(code, message);
	}
}
