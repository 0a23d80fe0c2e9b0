/*
 * Calls member.energy.increase with only the default form fields and gives the caller the parsed
 * energy and time stamp. Increase stores the callback and starts the request coroutine on the
 * given component. Both answer overrides report through that stored callback.
 */
using System;

public class EnergyMethodIncrease : MemberAPI_Method
{
	public delegate void IncreaseCallback(int code, string message, EnergyIncreaseResult energyIncreaseResult = null);

	public IncreaseCallback callback { get; set; }

	public override string methodName
	{
		get { return "member.energy.increase"; }
	}

	public void Increase(IncreaseCallback callback)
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
			EnergyIncreaseResult energyIncreaseResult = null;
			// If parsing throws, the code becomes 500 with the exception's message, and the result
			// stays null.
			try
			{
				PlayerEnergy energy = PlayerEnergyDataParser.GetPlayerEnergy(result["member"]);
				// A time stamp that cannot be parsed yields DateTime.MinValue rather than an
				// exception.
				DateTime timeStamp = DateTimeUtils.SafetyParse(result["timeStamp"].GetAsString(false));
				energyIncreaseResult = new EnergyIncreaseResult(energy, timeStamp);
			}
			catch (Exception e)
			{
				code = 500;
				message = e.Message;
			}
			callback(code, message, energyIncreaseResult);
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
}
