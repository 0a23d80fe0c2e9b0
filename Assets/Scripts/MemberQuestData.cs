/// <summary>
/// Requests the member's quest state with only the default form fields. On a success code it reads
/// achievements and daily quests from `result["member"]` through `MemberMethodDataParser` and
/// returns them together in a `MemberQuestBean`.
/// </summary>
public class MemberQuestData : MemberAPI_Method
{
    #region MemberQuestData.Properties

    public DataCallback callback { get; set; }

    #endregion

    #region Properties

    public override string methodName
    {
        get { return "member.data.quest"; }
    }

    #endregion

    #region Request

    public void GetData(DataCallback callback)
    {
        this.callback = callback;

        // request
        WWWRequestForm serverRequestForm = new WWWRequestForm();
        AddDefaultToServerRequestForm(serverRequestForm);

        WWWRequest wwwRequest = new WWWRequest(monoBehaviour, methodServerUrl, serverRequestForm);
        monoBehaviour.StartCoroutine(RequestData(wwwRequest));
    }

    #endregion

    #region Request Results

    public override void OnRequestDataSuccess(int code, string message, JSONObject result)
    {
        // A non-success code sent by the server takes the else branch and gives the callback no
        // bean.
        if (API_Helper.CodeIsSuccess(code))
        {
            MemberQuestBean memberQuestBean = new MemberQuestBean();
            JSONObject jsonMember = result["member"];
            // Both parts come from the same `member` object.
            memberQuestBean.achievement = MemberMethodDataParser.GetPlayerAchievements(jsonMember);
            memberQuestBean.dailyQuest = MemberMethodDataParser.GetPlayerDailyQuest(jsonMember);
            
            callback(code, message, memberQuestBean);
        } else
        {
            callback(code, message);
        }
    }

    public override void OnRequestDataFailed(int code, string message)
    {
        callback(code, message);
    }

    #endregion

    #region Delegate Methods

    /// <summary>
    /// `quest` defaults to null, so the failure paths can pass just a code and a message.
    /// </summary>
    public delegate void DataCallback(int code, string message, MemberQuestBean quest = null);
    
    #endregion
}
