/*
 * Copies the inherited fields into a new Unity WWWForm for a POST body.
 */
using UnityEngine;

public class WWWRequestForm : ServerRequestForm
{
	public WWWForm GetWWWForm()
	{
		WWWForm wwwForm = new WWWForm();
		foreach (var field in fields)
		{
			wwwForm.AddField(field.Key, field.Value);
		}
		return wwwForm;
	}
}
