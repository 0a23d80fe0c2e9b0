/*
 * Sends "member.training.increase" for one member training id and reports through the stored
 * callback. Increase builds the form from the default member fields plus memberTrainingID and
 * starts the request coroutine on monoBehaviour. Replies come back in OnRequestDataSuccess or
 * OnRequestDataFailed. On a success code it parses member.training and unlockedAchievements, and a
 * parse error turns the reply into code 500 with the exception's message.
 */
using System;

public class TrainingLevelMethodIncrease : MemberAPI_Method
{
	public class Code : API_Code
	{
		public const int INVALID_MEMBER_TRAINING_ID = 300;
		public const int TRAINING_NOT_FINISHED = 301;
	}

	public delegate void IncreaseCallback(int code, string message, TrainingIncreaseData trainingIncreaseData = null);

	/// <summary>
	/// One callback per method object: a second Increase sent before the first reply replaces it.
	/// </summary>
	public IncreaseCallback callback { get; set; }

	public override string methodName
	{
		get { return "member.training.increase"; }
	}

	public void Increase(TrainingSubmitAndIncreaseRequest request, IncreaseCallback callback)
	{
		this.callback = callback;

		var form = new WWWRequestForm();
		AddDefaultToServerRequestForm(form);
		form.AddField("memberTrainingID", request.memberTrainingID);

		var wwwRequest = new WWWRequest(monoBehaviour, methodServerUrl, form);
		monoBehaviour.StartCoroutine(RequestData(wwwRequest));
	}

	public override void ValidateServerRequestForm(ServerRequestForm serverRequestForm)
	{
		base.ValidateServerRequestForm(serverRequestForm);
		// Also requires memberTrainingID on the form, besides the base fields.
		ValidateServerRequestFormByKey(serverRequestForm, "memberTrainingID");
	}

	public override void OnRequestDataSuccess(int code, string message, JSONObject result)
	{
		if (API_Code.CodeIsSuccess(code))
		{
			TrainingIncreaseData trainingIncreaseData = null;
			try
			{
				trainingIncreaseData = new TrainingIncreaseData
				{
					PlayerTraining = MemberMethodDataParser.GetPlayerTrainingSubmitData(result["member"]["training"]),
					unlockedAchievements = UnlockedAchievementsParser.GetUnlockedAchievements(result["unlockedAchievements"])
				};
			}
			catch (Exception e)
			{
				// A reply that fails to parse reaches the caller as code 500 with null data.
				code = 500;
				message = e.Message;
			}
			callback(code, message, trainingIncreaseData);
		}
		else
		{
			// Error codes such as TRAINING_NOT_FINISHED (301) reach the caller with no data.
			callback(code, message);
		}
	}

	public override void OnRequestDataFailed(int code, string message)
	{
		callback(code, message);
	}
}
