/*
 * Sends "member.training.submit" for one member training id and reports through the stored
 * callback. Submit builds the form from the default member fields plus memberTrainingID and starts
 * the request coroutine. On a success code the reply's member object gives both the training data
 * and the coin count. A parse error becomes code 500 with the exception's message.
 */
using System;

public class TrainingLevelMethodSubmit : MemberAPI_Method
{
	public class Code : API_Code
	{
		public const int INVALID_MEMBER_TRAINING_ID = 300;
		/// <summary>
		/// 301 means not enough coin here, but training not finished in the increase call.
		/// </summary>
		public const int NOT_ENOUGH_COIN = 301;

		/// <summary>
		/// Lets callers test this call's 301 without the constant.
		/// </summary>
		public static bool CodeIsNotEnoughCoin(int code)
		{
			return code == NOT_ENOUGH_COIN;
		}
	}

	public delegate void SubmitCallback(int code, string message, TrainingSubmitData trainingSubmitData = null);

	public SubmitCallback callback { get; set; }

	public override string methodName
	{
		get { return "member.training.submit"; }
	}

	public void Submit(TrainingSubmitAndIncreaseRequest request, SubmitCallback callback)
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
		ValidateServerRequestFormByKey(serverRequestForm, "memberTrainingID");
	}

	public override void OnRequestDataSuccess(int code, string message, JSONObject result)
	{
		if (API_Code.CodeIsSuccess(code))
		{
			TrainingSubmitData trainingSubmitData = null;
			try
			{
				// Both values are read from the member object, so a reply without it fails as code
				// 500.
				JSONObject jsonMember = result["member"];
				trainingSubmitData = new TrainingSubmitData
				{
					PlayerTraining = MemberMethodDataParser.GetPlayerTrainingSubmitData(jsonMember["training"]),
					playerCoin = jsonMember["coin"].GetAsInteger()
				};
			}
			catch (Exception e)
			{
				// The caller gets code 500 and null data instead of a half-built result.
				code = 500;
				message = e.Message;
			}
			callback(code, message, trainingSubmitData);
		}
		else
		{
			// Error codes such as NOT_ENOUGH_COIN arrive with no data.
			callback(code, message);
		}
	}

	public override void OnRequestDataFailed(int code, string message)
	{
		callback(code, message);
	}
}
