/*
 * Loads guardian definitions and sends guardian changes to the server. DataCallback wraps the
 * guardian.data request in a promise and, on a success code, stores the parsed list in the
 * guardian manager's model container before resolving. Submit and SlotUnlock create a fresh
 * request object per call, attach this component so its coroutine can run, and use the tutorial
 * endpoint while the player's tutorial is incomplete.
 */
using UnityEngine;
using RSG;
using System;
public class GuardianAPI : MonoSingleton<GuardianAPI>, IAPI_DataCallback
{
	public IPromise DataCallback()
	{
		IPromise promise = new Promise((resolve, reject)=>
			{
				var methodName = new GuardianMethodData().methodName;
				// Exceptions thrown synchronously while the request is being started become a
				// rejection with code 500.
				try
				{
					Data(delegate(int code, string message, System.Collections.Generic.List<Guardians> guardianList) 
					{
						if (API_Code.CodeIsSuccess(code))
						{
							Main.GuardianManager.modelContainer.SetGuardiansList(guardianList);
							resolve();
						}
						else
						{
							reject(new DataMethodException(methodName, code, message));
						}
					});
				}
				catch(System.Exception e)
				{
					reject(new DataMethodException(methodName, 500, e.Message));
				}
			});
		return promise;
	}
	public void Data(GuardianMethodData.DataCallback callback)
	{
		var method = new GuardianMethodData();
		method.monoBehaviour = this; //授權
		method.GetData(callback);
	}
	public void Submit(GuardianSubmitRequest request, GuardianMethodSubmit.SubmitCallback callback = null)
	{
		var method = Main.GameManager.player.isTutorialComplete ? new GuardianMethodSubmit() : new GuardianMethodSubmitTutorial();
		method.monoBehaviour = this;
		// With no callback supplied, an empty delegate is used so the request object always has
		// one to invoke.
		if (callback.IsNull())
			callback = delegate(int code, string message)
			{
				
			};
		method.Submit(request, callback);
	}
	public void SlotUnlock(GuardianSlotUnlockRequest request, GuardianMethodSlotUnlock.SlotUnlockCallback callback)
	{
		var method = Main.GameManager.player.isTutorialComplete ? new GuardianMethodSlotUnlock() : new GuardianMethodSlotUnlockTutorial();
		method.monoBehaviour = this;
		method.SlotUnlock(request, callback);
	}
}
