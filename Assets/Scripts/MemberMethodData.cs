/// <summary>
/// Requests the full member record, sending the operating system with the default fields, and turns
/// the JSON reply into a `Player`. On a success code it first checks that a `member` object exists.
/// It then builds the player part by part through `MemberMethodDataParser`. Any parse exception is
/// logged, and the callback then receives code 500, the exception message and a null player.
/// Non-success codes and transport failures reach the callback with no player.
/// </summary>
public class MemberMethodData : MemberAPI_Method
{
    #region MemberMethodData.Properties

    public DataCallback callback { get; set; }

    #endregion

    #region Properties

    public override string methodName
    {
        get { return "member.data"; }
    }

    #endregion

    #region Request

    public void Data(DataCallback callback)
    {
        this.callback = callback;

        // request
        WWWRequestForm serverRequestForm = new WWWRequestForm();
        AddDefaultToServerRequestForm(serverRequestForm);

        // The OS value comes from `ApplicationUtil` and is sent as the `os` field.
        serverRequestForm.AddField("os", ApplicationUtil.GetOperatingSystem());
        
        WWWRequest wwwRequest = new WWWRequest(monoBehaviour, methodServerUrl, serverRequestForm);
        monoBehaviour.StartCoroutine(RequestData(wwwRequest));
    }

    #endregion

    #region Request Results

    /// <summary>
    /// The server can answer with a non-success code, which takes the else branch and gives the
    /// callback no player.
    /// </summary>
    public override void OnRequestDataSuccess(int code, string message, JSONObject jsonResult)
    {
        if (API_Helper.CodeIsSuccess(code))
        {
            Player playerData = null;
            try
            {
                // Checking for `member` first turns a missing object into a `KeyNotFoundException`
                // with a readable message instead of a failure deeper in the parser.
                ValidateHasMemberKeys(jsonResult);
                UnityEngine.Debug.Log("GetFullMember Start..");
                playerData = GetFullMember(jsonResult);
                UnityEngine.Debug.Log("GetFullMember Completed");
            }
            catch (System.Exception e)
            {
                UnityEngine.Debug.LogError("MemberMethod Data OnRequestDataSuccess stack trace: " + e.StackTrace + "\nEnd Stack Trace.");
                // Turns a parse failure into code 500 so the caller treats it as an error.
                // `playerData` stays null because the assignment never finished.
                code = 500;
                message = e.Message;
            }
            callback(code, message, playerData);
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
    
    #region Get Results

    /// <summary>
    /// Most parts are read from `jsonResult["member"]`, while `appVersion` and `storeUrl` come from
    /// the top level of the reply.
    /// </summary>
    public Player GetFullMember(JSONObject jsonResult)
    {
        JSONObject jsonMember = jsonResult["member"];
        Player fullMember = GetMember(jsonMember);
        fullMember.freeGacha = GetMemberFreeGacha(jsonMember);
        fullMember.trainings = GetMemberTrainings(jsonMember);
        fullMember.guardians = GetMemberGuardians(jsonMember);
        fullMember.playerSkillModel = GetMemberSkillModel(jsonMember);
        fullMember.stages = GetMemberStages(jsonMember);
        // Inventories must be parsed before the equipped set, because `GetMemberEquipped` resolves
        // equipment against them.
        fullMember.inventories = GetMemberInventories(jsonMember);
        PlayerEquipped playerEquipped = GetMemberEquipped(fullMember.inventories, jsonMember);
        // Equipment is applied through `SetPlayerEquipped` rather than by assigning a field.
        fullMember.SetPlayerEquipped(playerEquipped);
        fullMember.achievements = GetMemberAchievements(jsonMember);
        fullMember.dailyQuests = GetMemberDailyQuest(jsonMember);
        fullMember.playerTutorials = GetMemberTutorials(jsonMember);
        fullMember.appVersion = jsonResult["appVersion"].GetAsInteger();
        fullMember.storeUrl = jsonResult["storeUrl"].GetAsString();
        return fullMember;
    }
    
    public Player GetMember(JSONObject jsonMember)
    {
        return TryCatch(() => MemberMethodDataParser.GetPlayer(jsonMember));
    }
    
    public PlayerAchievements GetMemberAchievements(JSONObject jsonMember)
    {
        return TryCatch(() => MemberMethodDataParser.GetPlayerAchievements(jsonMember));
    }

    public PlayerDailyQuests GetMemberDailyQuest(JSONObject jsonMember)
    {
        return TryCatch(() => MemberMethodDataParser.GetPlayerDailyQuest(jsonMember));
    }

    public PlayerTrainings GetMemberTrainings(JSONObject jsonMember)
    {
        return TryCatch(() => MemberMethodDataParser.GetPlayerTrainings(jsonMember));
    }

    public PlayerGuardians GetMemberGuardians(JSONObject jsonMember)
    {
        return TryCatch(() => MemberMethodDataParser.GetPlayerGuardians(jsonMember));
    }
    
    public PlayerSkillModel GetMemberSkillModel(JSONObject jsonMember)
    {
        return TryCatch(() => MemberMethodDataParser.GetPlayerSkills(jsonMember));
    }
    
    public PlayerFreeGacha GetMemberFreeGacha(JSONObject jsonMember)
    {
        return TryCatch(() => MemberMethodDataParser.GetPlayerFreeGacha(jsonMember));
    }

    public PlayerStages GetMemberStages(JSONObject jsonMember)
    {
        return TryCatch(() => MemberMethodDataParser.GetPlayerStages(jsonMember));
    }

    public PlayerInventories GetMemberInventories(JSONObject jsonMember)
    {
        return TryCatch(() => MemberMethodDataParser.GetPlayerInventories(jsonMember));
    }

    public PlayerEquipped GetMemberEquipped(PlayerInventories inventories, JSONObject jsonMember)
    {
        return TryCatch(() => MemberMethodDataParser.GetPlayerEquipped(inventories, jsonMember));
    }

    public PlayerTutorials GetMemberTutorials(JSONObject jsonMember)
    {
        return TryCatch(() => MemberMethodDataParser.GetPlayerTutorials(jsonMember));
    }

    /// <summary>
    /// Throws if the `member` key is absent. The only caller here wraps this in a try/catch that
    /// maps the exception to code 500.
    /// </summary>
    public static void ValidateHasMemberKeys(JSONObject json)
    {
        string memberKey = "member";
        if (!json.HasField(memberKey))
        {
            throw new System.Collections.Generic.KeyNotFoundException("Not found " + memberKey + " key.");
        }
    }

    /// <summary>
    /// Runs `func` and lets any exception reach the caller; it catches nothing for good, so a
    /// parser error still ends in the 500 path of `OnRequestDataSuccess`.
    /// </summary>
    private T TryCatch<T>(System.Func<T> func)
    {
		try {
			return func();
		} catch(System.Exception e) {
			throw e;
		}
	}

    #endregion

	#region Delegate Methods

    /// <summary>
    /// `playerData` defaults to null, so failure paths can call with just a code and a message.
    /// </summary>
    public delegate void DataCallback(int code, string message, Player playerData = null);
    
    #endregion

	/// <summary>
	/// No codes of its own; only the inherited `API_Code` conditions apply.
	/// </summary>
	public class Code : API_Code
	{
	}
}
