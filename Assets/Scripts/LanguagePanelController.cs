using UnityEngine;

// The login scene's language choice: opened at the first start, and again from the language button.
public class LanguagePanelController : MonoBehaviour
{
	public bool isOpenSecondTime;

	/// <summary>
	/// The flag is stored before SetActive, so code that runs on enabling already sees it.
	/// </summary>
	public void SetShowLanguagePanel(bool isActive, bool isOpenSecondTime)
	{
		this.isOpenSecondTime = isOpenSecondTime;
		gameObject.SetActive(isActive);
	}
}
