/*
 * Sends a daily quest claim to member.dailyquest.claim and turns the answer into
 * DailyQuestClaimData for the caller. Claim stores the callback, builds the form from the default
 * fields plus memberDailyQuestID, and starts the request coroutine on the given component. Answers
 * arrive through the two overrides, and each override calls the stored callback once.
 */
using System;

public class DailyQuestMethodClaim : MemberAPI_Method
{
	public class Code : API_Code
	{
		public const int INVALID_MEMBER_DAILY_QUEST_ID = 300;
		public const int ALREADY_CLAIMED = 301;
	}

	public delegate void ClaimCallback(int code, string message, DailyQuestClaimData dailyQuestClaimData = null);

	public ClaimCallback callback { get; set; }

	public override string methodName
	{
		get { return "member.dailyquest.claim"; }
	}

	public void Claim(DailyQuestClaimRequest request, ClaimCallback callback)
	{
		// The callback is stored before the request starts because the answer handlers read it
		// later; a second Claim on the same instance would replace it.
		this.callback = callback;

		var form = new WWWRequestForm();
		AddDefaultToServerRequestForm(form);
		form.AddField("memberDailyQuestID", request.memberDailyQuestID);

		var wwwRequest = new WWWRequest(monoBehaviour, methodServerUrl, form);
		monoBehaviour.StartCoroutine(RequestData(wwwRequest));
	}

	public override void ValidateServerRequestForm(ServerRequestForm serverRequestForm)
	{
		base.ValidateServerRequestForm(serverRequestForm);
		// Checks the memberDailyQuestID key on top of the base method's checks.
		ValidateServerRequestFormByKey(serverRequestForm, "memberDailyQuestID");
	}

	public override void OnRequestDataSuccess(int code, string message, JSONObject result)
	{
		if (API_Code.CodeIsSuccess(code))
		{
			DailyQuestClaimData claimData = null;
			// If parsing throws, a success becomes code 500 with the exception's message, and
			// claimData stays null.
			try
			{
				JSONObject jsonMember = result["member"];
				claimData = new DailyQuestClaimData
				{
					playerDailyQuests = MemberMethodDataParser.GetPlayerDailyQuest(jsonMember),
					memberReward = new MemberReward(jsonMember)
				};
			}
			catch (Exception e)
			{
				code = 500;
				message = e.Message;
			}
			callback(code, message, claimData);
		}
		else
		{
			// Any code other than success reaches the caller with no claim data.
			callback(code, message);
		}
	}

	public override void OnRequestDataFailed(int code, string message)
	{
		callback(code, message);
	}
}
