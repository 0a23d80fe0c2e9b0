/*
 * Fetches the event data and, on success, stores it in EventContainer. DataCallback wraps this in
 * a promise that resolves on success and otherwise rejects with a DataMethodException holding the
 * method name and code.
 */
using RSG;

public class EventAPI : MonoSingleton<EventAPI>, IAPI_DataCallback
{
	public IPromise DataCallback()
	{
		// Creates a method object only to read its name for the rejection.
		string methodName = new EventMethodData().methodName;
		Promise promise = new Promise((resolve, reject) =>
		{
			GetEventData((code, message, eventData) =>
			{
				if (API_Code.CodeIsSuccess(code))
				{
					Singleton<EventContainer>.Instance.UpdateEventData(eventData);
					resolve();
				}
				else
				{
					reject(new DataMethodException(methodName, code, message));
				}
			});
		});
		return promise;
	}

	public void GetEventData(EventMethodData.DataCallback callback)
	{
		new EventMethodData { monoBehaviour = this }.GetData(callback);
	}
}
