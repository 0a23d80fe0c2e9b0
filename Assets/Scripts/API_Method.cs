/*
 * Base class for one server method. A subclass names the method, fills and validates its form, and
 * receives the outcome. The RequestData coroutine validates, posts, parses the JSON answer and
 * calls one of the two result methods. Local failures use code 400 for validation and 500 for
 * network errors or unreadable answers.
 */
using System;
using System.Collections;
using UnityEngine;

public abstract class API_Method
{
	#region Properties

	public abstract string methodName { get; }

	public string methodServerUrl
	{
		get { return Main.API_Config.serverUrl + methodName; }
	}

	public MonoBehaviour monoBehaviour { get; set; }

	#endregion

	#region ServerRequestForm

	public virtual void AddDefaultToServerRequestForm(ServerRequestForm serverRequestForm)
	{
	}

	public virtual void ValidateServerRequestForm(ServerRequestForm serverRequestForm)
	{
	}

	public void ValidateServerRequestFormByKey(ServerRequestForm serverRequestForm, string key)
	{
		if (!serverRequestForm.HasField(key))
		{
			throw new ArgumentException("Form field \"" + key + "\" is missing.");
		}
	}

	#endregion

	#region Request

	public IEnumerator RequestData(WWWRequest wwwRequest)
	{
		string validationError = null;
		// Only an ArgumentException, as thrown by ValidateServerRequestFormByKey, becomes a 400
		// failure. Any other exception leaves the coroutine.
		try
		{
			ValidateServerRequestForm(wwwRequest.requestForm);
		}
		catch (ArgumentException e)
		{
			validationError = e.Message;
		}
		if (validationError != null)
		{
			OnRequestDataFailed(API_Code.FORM_VALIDATION_FAILED, validationError);
			yield break;
		}

		WWW www = wwwRequest.Post();
		yield return www;

		if (!string.IsNullOrEmpty(www.error))
		{
			OnRequestDataFailed(API_Code.SERVER_ERROR, www.error);
			yield break;
		}

		JSONObject json = ReadAnswer(www.text);
		if (json == null)
		{
			OnRequestDataFailed(API_Code.SERVER_ERROR, "Unreadable answer of " + methodName + ".");
			yield break;
		}
		// The server's own code is passed on, so a non-2xx code still arrives in
		// OnRequestDataSuccess and the subclass must check it.
		OnRequestDataSuccess(json["code"].GetAsInteger(), json["message"].GetAsString(), API_Helper.GetResult(json));
	}

	private static JSONObject ReadAnswer(string text)
	{
		try
		{
			JSONObject json = new JSONObject(text);
			// An answer that parses but has no "code" field counts as unreadable, the same as a
			// parse exception.
			return json.HasField("code") ? json : null;
		}
		catch (Exception)
		{
			return null;
		}
	}

	#endregion

	#region Request Results

	public abstract void OnRequestDataSuccess(int code, string message, JSONObject result);

	public abstract void OnRequestDataFailed(int code, string message);

	#endregion
}
