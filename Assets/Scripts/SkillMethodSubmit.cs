/// <summary>
/// Submits one memberSkillID to the member skill submit method and reports only the server's code
/// and message back. Submit stores the callback, adds memberSkillID to the default form, and starts
/// the request coroutine on the host MonoBehaviour. Both completion overrides forward code and
/// message unchanged, and no response body is parsed.
/// </summary>
public class SkillMethodSubmit : MemberAPI_Method
{
    public delegate void SubmitCallback(int code, string message);

    public class Code : API_Code
    {
        public const int SLOT_NOT_AVAILABLE = 300;
        public const int INVALID_GUARDIAN_ID = 301;
        public const int INVALID_SELECTED_GUARDIAN_DECK_INDEX = 302;

        /// <summary>
        /// Each helper is a plain equality test against one of the constants above.
        /// </summary>
        public bool CodeIsSlotNotAvailable(int code)
        {
            return code == SLOT_NOT_AVAILABLE;
        }
        public bool CodeIsInvalidGuardianID(int code)
        {
            return code == INVALID_GUARDIAN_ID;
        }
        public bool CodeIsInvalidSelectedGuardianDeckIndex(int code)
        {
            return code == INVALID_SELECTED_GUARDIAN_DECK_INDEX;
        }
    }

    public SubmitCallback callback { get; set; }
    public override string methodName
    {
        get { return "member.skill.submit"; }
    }

    public void Submit(SkillSubmitRequest requestData, SubmitCallback callback)
    {
        this.callback = callback;
        var requestForm = new WWWRequestForm();
        AddDefaultToServerRequestForm(requestForm);
        requestForm.AddField("memberSkillID", requestData.memberSkillID);
        var request = new WWWRequest(monoBehaviour, methodServerUrl,
            requestForm);
        monoBehaviour.StartCoroutine(RequestData(request));
    }

    public override void ValidateServerRequestForm(
        ServerRequestForm serverRequestForm)
    {
        base.ValidateServerRequestForm(serverRequestForm);
        // memberSkillID is checked on top of the base fields.
        ValidateServerRequestFormByKey(serverRequestForm, "memberSkillID");
    }

    public override void OnRequestDataSuccess(int code, string message,
        JSONObject result)
    {
        // The result JSON is ignored, so success and failure can be told apart only by the code.
        callback(code, message);
    }

    public override void OnRequestDataFailed(int code, string message)
    {
        callback(code, message);
    }
}
