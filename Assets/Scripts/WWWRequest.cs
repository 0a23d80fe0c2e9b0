/*
 * Bundles a URL, a request form and a MonoBehaviour; each Post call starts a new Unity WWW POST of
 * the form's fields to that URL.
 */
using UnityEngine;

public class WWWRequest
{
	public WWWRequest(MonoBehaviour monoBehaviour, string url, WWWRequestForm requestForm)
	{
		this.monoBehaviour = monoBehaviour;
		this.url = url;
		this.requestForm = requestForm;
	}

	public MonoBehaviour monoBehaviour { get; private set; }
	public string url { get; private set; }
	public WWWRequestForm requestForm { get; private set; }

	public WWW Post()
	{
		return new WWW(url, requestForm.GetWWWForm());
	}
}
