/*
 * Fetches the member inbox in a promise and stores it as TempInboxData on the inbox model
 * container singleton. A non-success code rejects with MemberMethodException. The gift, read and
 * delete calls each create a fresh request object bound to this component and pass the caller's
 * callback straight through.
 */
using UnityEngine;
using RSG;
public class InboxAPI : MonoSingleton<InboxAPI>, IAPI_DataCallback
{
	public IPromise DataCallback()
	{
		var methodName = new InboxMethodData().methodName;

		IPromise promise = new Promise((resolve, reject)=>
			{
				GetInboxData(delegate(int code, string message, InboxData inboxData) 
					{
						if (API_Code.CodeIsSuccess(code))
						{
							Singleton<InboxModelContainer>.Instance.TempInboxData = inboxData;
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

	public void GetInboxData(InboxMethodData.DataCallback callback)
	{
		var method = new InboxMethodData();
		method.monoBehaviour = this; //授權
		method.GetData(callback);
	}

	public void GiftReceive(InboxRequire qRequire, InboxMethodGiftReceive.GiftReceiveCallback callback)
	{
		var method = new InboxMethodGiftReceive();
		method.monoBehaviour = this;
		method.GiftReceive(qRequire, callback);
	}

	public void ReadEmail(InboxRequire require,InboxMethodMailRead.ReadedMailCallback callback)
	{
		var method = new InboxMethodMailRead();
		method.monoBehaviour = this;
		method.Read(require, callback);
	}

	public void DeleteEmail(InboxRequire require ,InboxMethodMailDelete.DeleteMailCallback callback)
	{
		var method = new InboxMethodMailDelete ();
		method.monoBehaviour = this;
		method.DeleteEmail (require, callback);
	}
}
