/*
 * Loads the member level table for the player. DataCallback wraps the callback-based Data request
 * in an RSG promise. On a success code it stores the received levels in
 * Main.PlayerManager.levelList and resolves; otherwise it rejects with a DataMethodException
 * holding the method name, code and message.
 */
using RSG;
using System;

public class MemberLevelAPI : MonoSingleton<MemberLevelAPI>, IAPI_DataCallback
{
    public IPromise DataCallback()
    {
        Promise getLevelDataPromise = new Promise(onResolveAndReject: (resolve, reject) =>
        {
            var methodName = new MemberLevelMethodData().methodName;
            try
            {
                Data(callback: (code, message, playerLevels) =>
                {
                    if (API_Code.CodeIsSuccess(code))
                    {
                        Main.PlayerManager.levelList = playerLevels;
                        resolve();
                    }
                    else
                    {
                        reject(new DataMethodException(methodName, code, message));
                    }
                });
            }
            catch (Exception ex)
            {
                // Exceptions thrown out of the Data call become a rejection with code 500.
                reject(new DataMethodException(methodName, 500, ex.Message));
            }
        });

        return getLevelDataPromise;
    }

    public void Data(MemberLevelMethodData.DataCallback callback)
    {
        new MemberLevelMethodData { monoBehaviour = this }.GetData(callback);
    }
}
