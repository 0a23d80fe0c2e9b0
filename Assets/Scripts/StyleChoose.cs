/*
 * Acts as a tab button for one customize type: clicking selects its type in CreaterCtrl. The
 * button disables itself while its type is the current one and is enabled otherwise.
 */
using UnityEngine;
using RSG;

public class StyleChoose : MonoBehaviour
{
	public CreaterCtrl.CustomizeType type;

	public void Clicked ()
	{
	    OnClick ();
	}


	void OnClick ()
	{
		MonoInstance<CreaterCtrl>.Instance.SetSelectedButton (type);
		StyleCheckSelf ();
	}

	public void Start ()
	{
		StyleCheckSelf ();
	}

	public void StyleCheckSelf ()
	{
		SetSelfStyle (type == MonoInstance<CreaterCtrl>.Instance.customizeType ? false : true);
	}

	public void SetSelfStyle (bool isActive)
	{
		gameObject.GetComponent<UIButton> ().isEnabled = isActive;
	}
}
