/// <summary>
/// Sends the character-creation request, which carries name, hair, upper face, lower face and
/// gender on top of the default form fields. The request is posted in a coroutine on the supplied
/// MonoBehaviour, and the server's reply reaches the stored callback as a code and a message only.
/// The result JSON is not read, and success and failure reach the caller the same way. The nested
/// `Code` class names the error codes this method can return.
/// </summary>
public class MemberMethodCharacterCreate : MemberAPI_Method
{
    #region MemberMethodCharacterCreate.Properties

    public CreateCallback callback { get; set; }

    #endregion

    #region Properties

    public override string methodName
    {
        get { return "member.character.create"; }
    }

    #endregion

    #region Request

    public void CharacterCreate(MemberCreateRequest requestData, CreateCallback callback)
    {
        // Stored before the request starts because the result handlers, which run later, read it.
        this.callback = callback;

        // request
        WWWRequestForm serverRequestForm = new WWWRequestForm();
        AddDefaultToServerRequestForm(serverRequestForm);

        serverRequestForm.AddField("name", requestData.name);
        serverRequestForm.AddField("hair", requestData.hair);
        serverRequestForm.AddField("upperFace", requestData.upperFace);
        serverRequestForm.AddField("lowerFace", requestData.lowerFace);
        // The enum is sent as its integer value.
        serverRequestForm.AddField("gender", (int) requestData.gender);

        WWWRequest wwwRequest = new WWWRequest(monoBehaviour, methodServerUrl, serverRequestForm);
        monoBehaviour.StartCoroutine(RequestData(wwwRequest));
    }

    #endregion

    #region ServerRequestForm

    /// <summary>
    /// Besides the base checks, all five character fields must be present in the form.
    /// </summary>
    public override void ValidateServerRequestForm(ServerRequestForm serverRequestForm)
    {
        base.ValidateServerRequestForm(serverRequestForm);
        ValidateServerRequestFormByKey(serverRequestForm, "name");
        ValidateServerRequestFormByKey(serverRequestForm, "hair");
        ValidateServerRequestFormByKey(serverRequestForm, "upperFace");
        ValidateServerRequestFormByKey(serverRequestForm, "lowerFace");
        ValidateServerRequestFormByKey(serverRequestForm, "gender");
    }

    #endregion

    #region Request Results

    /// <summary>
    /// Only the code tells the caller whether creation worked; the caller has to branch on it, for
    /// example with the `Code` helpers below.
    /// </summary>
    public override void OnRequestDataSuccess(int code, string message, JSONObject result)
    {
        callback(code, message);
    }

    public override void OnRequestDataFailed(int code, string message)
    {
        callback(code, message);
    }

    #endregion

    #region Delegate Methods

    public delegate void CreateCallback(int code, string message);

    #endregion

    /// <summary>
    /// These values are only meaningful for this method: 300 here means an invalid name, while the
    /// login method uses 300 for a failed form validation.
    /// </summary>
    public class Code : API_Code
    {
        public const int INVALID_NAME = 300;
        public const int INVALID_HAIR = 301;
        public const int INVALID_UPPER_FACE = 302;
        public const int INVALID_LOWER_FACE = 303;
        public const int NAME_IS_ALREADY_IN_USE = 304;

        #region Code Conditions

        public static bool CodeIsInvalidName(int code)
        {
            return code == INVALID_NAME;
        }

        public static bool CodeIsInvalidHair(int code)
        {
            return code == INVALID_HAIR;
        }

        public static bool CodeIsInvalidUpperFace(int code)
        {
            return code == INVALID_UPPER_FACE;
        }

        public static bool CodeIsInvalidLowerFace(int code)
        {
            return code == INVALID_LOWER_FACE;
        }

        public static bool CodeIsNameIsAlreadyInUse(int code)
        {
            return code == NAME_IS_ALREADY_IN_USE;
        }

        #endregion
    }
}
