using RSG;

/// <summary>
/// Refreshes only the player's achievements and daily quests through a promise. On success it hands
/// the parsed bean to `UpdatePlayer` on the existing `Main.GameManager.player`, so that player must
/// already be loaded, for example by the full member data call.
/// </summary>
public class MemberQuestAPI : MonoSingleton<MemberQuestAPI>, IAPI_DataCallback
{
    #region IAPI_DataCallback

    public IPromise DataCallback()
    {
        string methodName = new MemberQuestData().methodName;
        Promise promise = new Promise((resolve, reject) =>
        {
            Data((code, message, questBean) =>
            {
                if (API_Code.CodeIsSuccess(code))
                {
                    Main.GameManager.player.UpdatePlayer(questBean);
                    resolve();
                } else
                {
                    // Unlike `MemberAPI.DataCallback`, token errors are not given a localized
                    // message here; the server's message is passed on as is.
                    reject(new MemberMethodException(methodName, code, message));
                }
            });
        });
        return promise;
    }

    #endregion

    public void Data(MemberQuestData.DataCallback callback)
    {
        new MemberQuestData
        {
            monoBehaviour = this
        }.GetData(callback);
    }
}
