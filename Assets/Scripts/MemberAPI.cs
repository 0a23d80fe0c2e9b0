/*
 * Wraps the member web calls (login, full player data, character creation, tutorial completion,
 * quest data) behind one singleton MonoBehaviour. Each request method builds a fresh method
 * object, points its `monoBehaviour` at this singleton so the request coroutine runs here, and
 * forwards the caller's callback. `DataCallback` adapts the callback-style `Data` call into an RSG
 * promise and, on success, installs the parsed player into `Main.GameManager`.
 */
using RSG;

public class MemberAPI : MonoSingleton<MemberAPI>, IAPI_DataCallback
{
	#region IAPI_DataCallback

	public IPromise DataCallback()
	{
		// The name is taken from a throwaway instance so that rejections carry the same method
		// name the request uses.
		string methodName = new MemberMethodData().methodName;
		Promise promise = new Promise((resolve, reject) =>
		{
			// The request runs in a coroutine, so resolve or reject fires later, when the server
			// answers or the request fails.
			Data((code, message, player) =>
			{
				if (API_Code.CodeIsSuccess(code))
				{
					// The player must be stored first, because the next two lines write the
					// session tokens held by `GameManager` onto that same object.
					Main.GameManager.player = player;
                    Main.GameManager.player.jalnorexSdkToken = Main.GameManager.playparkSdkToken;
                    Main.GameManager.player.authToken = Main.GameManager.authToken;
                    Main.GameManager.isTutorialComplete = (bool)player.isTutorialComplete;
                    resolve();
				} else {
					// Invalid and expired tokens get a localized message instead of the server's
					// text; every other failure keeps the server message.
					if (API_Code.CodeIsInvalidAuthToken(code) || API_Code.CodeIsExpiredToken(code))
					{
						reject(new MemberMethodException(methodName, code, Localization.Get("api_invalid_auth_token_message")));
					} else
					{
						reject(new MemberMethodException(methodName, code, message));
					}
				}
			});
		});
		return promise;
	}

	#endregion

	#region Request

	/// <summary>
	/// A new method object per call keeps each request's callback separate, so overlapping calls do
	/// not overwrite each other's callbacks.
	/// </summary>
	public void Login(MemberLoginRequest request, MemberMethodLogin.LoginCallback callback)
	{
		new MemberMethodLogin
		{
			monoBehaviour = this
		}.Login(request, callback);
	}

	public void Data(MemberMethodData.DataCallback callback)
	{
		new MemberMethodData
		{
			monoBehaviour = this
		}.Data(callback);
	}

	public void MemberCreateCharacter(MemberCreateRequest request, MemberMethodCharacterCreate.CreateCallback callback)
	{
		new MemberMethodCharacterCreate
		{
			monoBehaviour = this
		}.CharacterCreate(request, callback);
	}

	#endregion

	#region Special Request

	public void TutorialComplete(MemberMethodTutorialComplete.TutorialCompleteCallback callback)
	{
		new MemberMethodTutorialComplete
		{
			monoBehaviour = this
		}.TutorialComplete(callback);
	}

	public void MemberQuest(MemberQuestData.DataCallback callback)
	{
		new MemberQuestData
		{
			monoBehaviour = this
		}.GetData(callback);
	}

	#endregion
}
