/*
 * Applies the language chosen in the Inspector on Awake, then loads its font.
 */
using UnityEngine;

public class ChangeLanguage : MonoBehaviour
{

	public LocalizeUtils.Language language;

	private void Awake()
	{
		Localization.language = language.ToString();
		LocalizeUtils.LoadFont();
	}
}
