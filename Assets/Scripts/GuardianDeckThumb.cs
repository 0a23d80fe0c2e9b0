/*
 * Shows one deck slot as either a guardian icon or a lock icon; clicking any slot opens the
 * Guardians scene.
 */
using UnityEngine;

public class GuardianDeckThumb : MonoBehaviour {
	public UI2DSprite icon;
	public UI2DSprite unlockIcon;
	public UILabel unlockLabel;
	public void Init(Guardians gd)
	{
		SetLock(false);
		if(gd.IsNotNull()) {
			icon.sprite2D = gd.GetGuardianIcon();
		}
	}

	public void InitLockSlot()
	{
		SetLock(true);
	}

	void SetLock(bool stance)
	{
		unlockIcon.gameObject.SetActive(stance);
	}
	void OnClick()
	{
		Main.GameManager.ChangeScene(GameManager.Scene.Guardians);
	}	
}
