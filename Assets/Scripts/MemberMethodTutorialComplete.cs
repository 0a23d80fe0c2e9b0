/// <summary>
/// Tells the server that the member finished the tutorial, sending only the default form fields. A
/// reply that passes `CodeIsNormalSuccess` is read for `member.isTutorialComplete` and wrapped in
/// `MemberTutorialCompleteData`. If that read fails, the code becomes 500 and the callback gets a
/// null object. Any other code, including `TUTORIAL_ALREADY_COMPLETED` (300), reaches the callback
/// with only the code and the message.
/// </summary>
public class MemberMethodTutorialComplete : MemberAPI_Method
{
	#region MemberMethodTutorialComplete.Properties

	public TutorialCompleteCallback callback { get; set; }

	#endregion

	#region Properties

	public override string methodName
	{
		get { return "member.tutorial.complete"; }
	}
	
	#endregion

	#region Request

	public void TutorialComplete(TutorialCompleteCallback callback)
	{
		this.callback = callback;
		
		// request
		WWWRequestForm serverRequestForm = new WWWRequestForm();
		AddDefaultToServerRequestForm(serverRequestForm);
		
		WWWRequest wwwRequest = new WWWRequest(this.monoBehaviour, this.methodServerUrl, serverRequestForm);
		monoBehaviour.StartCoroutine(RequestData(wwwRequest));
	}

	#endregion

	#region Request Results

	public override void OnRequestDataSuccess(int code, string message, JSONObject result)
	{
		// This handler tests with `CodeIsNormalSuccess`, whereas the other member handlers use
		// `CodeIsSuccess`.
		if (API_Code.CodeIsNormalSuccess(code))
		{
			MemberTutorialCompleteData memberTutorialComplete = null;
			
			try
			{
				// A missing `member` object or flag throws inside the try and ends in code 500
				// below.
				JSONObject jsonMember = result["member"];
				memberTutorialComplete = GetMemberTutorialComplete(jsonMember);
			}
			catch (System.Exception e)
			{
				code = 500;
				message = e.Message;
			}
			callback(code, message, memberTutorialComplete);
		} else
		{
			callback(code, message);
		}
	}
	
	public override void OnRequestDataFailed(int code, string message = null)
	{
		callback(code, message);
	}

	#endregion

	#region Static Methods

	/// <summary>
	/// Reads only the completion flag from the member JSON.
	/// </summary>
	public static MemberTutorialCompleteData GetMemberTutorialComplete(JSONObject memberJson)
	{
		bool isTutorialComplete = memberJson["isTutorialComplete"].GetAsBool();
		MemberTutorialCompleteData memberTutorialCompleteData = new MemberTutorialCompleteData(isTutorialComplete);
		return memberTutorialCompleteData;
	}

	#endregion

	#region Delegate Methods

	public delegate void TutorialCompleteCallback(int code, string message, MemberTutorialCompleteData memberTutorialCompleteData = null);

	#endregion

	public class Code : API_Code
	{
		public const int TUTORIAL_ALREADY_COMPLETED = 300;
		
		public bool IsTutorialAlreadyCompleted(int code)
		{
			return code == TUTORIAL_ALREADY_COMPLETED;
		}
	}
}
