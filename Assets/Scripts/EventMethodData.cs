/*
 * Calls event.data and parses the server time and six events into EventData for the stored
 * callback. GetData stores the callback and starts the request on the given component. Both answer
 * overrides report through that callback.
 */
using System;

public class EventMethodData : API_Method
{
	public delegate void DataCallback(int code, string message, EventData eventData = null);

	public DataCallback callback { get; set; }

	public override string methodName
	{
		get { return "event.data"; }
	}

	public void GetData(DataCallback callback)
	{
		this.callback = callback;

		var form = new WWWRequestForm();
		AddDefaultToServerRequestForm(form);

		var wwwRequest = new WWWRequest(monoBehaviour, methodServerUrl, form);
		monoBehaviour.StartCoroutine(RequestData(wwwRequest));
	}

	public override void OnRequestDataSuccess(int code, string message, JSONObject result)
	{
		if (API_Code.CodeIsSuccess(code))
		{
			EventData eventData = null;
			try
			{
				JSONObject events = result["events"];
				eventData = new EventData
				{
					now = DateTimeUtils.SafetyParse(result["now"].GetAsString(false)),
					gachaDiscount = GetGameEvent(events, "gachaDiscount"),
					exp = GetGameEvent(events, "exp"),
					energy = GetGameEvent(events, "energy"),
					dropRate = GetGameEvent(events, "dropRate"),
					gold = GetGameEvent(events, "gold"),
					powerUp = GetGameEvent(events, "powerUp")
				};
			}
			catch (Exception e)
			{
				// If parsing throws, the code becomes 500 with the exception's message, and
				// eventData stays null.
				code = 500;
				message = e.Message;
			}
			callback(code, message, eventData);
		}
		else
		{
			callback(code, message);
		}
	}

	public override void OnRequestDataFailed(int code, string message)
	{
		callback(code, message);
	}

	/// <summary>
	/// An event whose key is missing stays null, which EventContainer reads as 0; an event that is
	/// present keeps only its value field.
	/// </summary>
	private static GameEvent GetGameEvent(JSONObject events, string key)
	{
		if (!events.HasField(key))
		{
			return null;
		}
		return new GameEvent { value = events[key]["value"].GetAsFloat() };
	}
}
