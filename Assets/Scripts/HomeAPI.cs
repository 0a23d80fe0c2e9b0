/*
 * Loads the member home data in a promise and applies it to the player. Every success code
 * refreshes the guardian level-up checks and the home notifications. Code 201 also updates the
 * player time stamp, and 202 only clears the daily-login flag. Any other success code clears that
 * flag and applies the full player update.
 */
using UnityEngine;
using RSG;
public class HomeAPI : MonoSingleton<HomeAPI>, IAPI_DataCallback
{
	public IPromise DataCallback()
	{
		var methodName = new HomeMethodData().methodName;
		IPromise promise = new Promise((resolve, reject)=>
			{
				Data(delegate(int code, string message, HomeData homeData)
					{
						if (API_Code.CodeIsSuccess(code))
						{
							// For 201 and 202, HomeMethodData skipped coin, diamond, guardians and
							// inventory. homeData.guardian is therefore the empty list from
							// HomeData's initializer.
							if(code == HomeMethodData.Code.ALREADY_CLAIMED)
							{
								Main.GuardianManager.CheckGuardianLevelUpList(homeData.guardian);

								Main.GameManager.player.UpdatePlayerTimeStamp(homeData);

							}
							else if(code == HomeMethodData.Code.DAILY_LOGIN_COMPLETE)
							{
								Main.GuardianManager.CheckGuardianLevelUpList(homeData.guardian);
                                PlayerPrefsUtil.SetBool("isShowDailyLoginToday", false);
							}
							else
							{
								Main.GuardianManager.CheckGuardianLevelUpList(homeData.guardian);
                                PlayerPrefsUtil.SetBool("isShowDailyLoginToday", false);
								Main.GameManager.player.UpdatePlayer(homeData);
							}

							Main.GameManager.player.UpdateHomeNotification(homeData);

							resolve();
						}
						else
						{
							reject(new MemberMethodException(methodName, code, message));
						}
					});
			});
		return promise;
	}

	public void Data(HomeMethodData.DataCallback callback)
	{
		var method = new HomeMethodData();
		method.monoBehaviour = this; //授權
		method.Data(callback);
	}
}
