/*
 * One reusable scroll list item for a hair, eye or mouth choice. Init takes a UserAppearanceData,
 * loads the icon named Icon_ plus the data name, renames the GameObject to that name and sets the
 * button state. The button is disabled when the item matches the choice stored in CreaterCtrl's
 * bean for the player's gender under the current customize type, so the selected item cannot be
 * clicked again. Clicking writes the name into that bean and applies the part to the displayed
 * character through LWFPlayerManageUtil.
 */
using UnityEngine;

public class StyleObject : AbstractReuseScrollItem
{
	public UI2DSprite icon;
	public UserAppearanceData appearanceData;

	public override void Init (AbstractThumbData x)
	{
		var data = (UserAppearanceData)x;
		appearanceData = data;
		icon.sprite2D = MonoInstance<SpriteSheetUtil>.Instance.GetSpriteByName ("Icon_" + data.name);
		// Renames the GameObject to the data name. SetObject reads name back as the chosen part,
		// so the two must stay equal.
		name = data.name;
		SetStatus ();
	}

	public override void Clear ()
	{
	}

	public void SetStatus ()
	{
		CreateNewBeans bean;
        // A gender value of 0 picks the male bean and any other value the female bean, whereas
        // SetObject switches on Gender.Male and Gender.Female.
        bean =  Main.GameManager.player.gender == 0 ? MonoInstance<CreaterCtrl>.Instance.createMale : MonoInstance<CreaterCtrl>.Instance.createFemale;
		if (appearanceData.IsNotNull ()) {
			switch (MonoInstance<CreaterCtrl>.Instance.customizeType) {
			case CreaterCtrl.CustomizeType.Hair:
				SetStance (bean.hair != appearanceData.name);
				break;
			case CreaterCtrl.CustomizeType.Eye:
			{
				SetStance (bean.eye != appearanceData.name);
			}
				break;
			case CreaterCtrl.CustomizeType.Mouth:
				SetStance (bean.mouth != appearanceData.name);
				break;
			}
		}
	}

	void OnClick ()
	{
		SetObject ();
	}

	void SetObject ()
	{
        
		MonoInstance<CreaterCtrl>.Instance.DeActiveAllCustomeizePiece ();
		GameObject targetObject;
        CreateNewBeans bean = null;
        string tPath;
		switch (Main.GameManager.player.gender) {
		case Gender.Male:
			targetObject = MonoInstance<CreaterCtrl>.Instance.playerMaleObject.gameObject;
			tPath = MonoInstance<CreaterCtrl>.Instance.playerMaleObject.texturePath;
            bean = MonoInstance<CreaterCtrl>.Instance.createMale;
			break;
		case Gender.Female:
			                                
			targetObject = MonoInstance<CreaterCtrl>.Instance.playerFemaleObject.gameObject;
			tPath = MonoInstance<CreaterCtrl>.Instance.playerFemaleObject.texturePath;
            bean = MonoInstance<CreaterCtrl>.Instance.createFemale;
			break;
		// An unexpected gender falls back to the male character and bean.
		default:
           
			targetObject = MonoInstance<CreaterCtrl>.Instance.playerMaleObject.gameObject;
			tPath = MonoInstance<CreaterCtrl>.Instance.playerMaleObject.texturePath;
            bean = MonoInstance<CreaterCtrl>.Instance.createMale;
			break;
		}

        
		CostumeLwf  costume = new CostumeLwf ();
		                                                           
		costume.player = targetObject;
		costume.texturePathName = tPath;
        costume.gender = Main.GameManager.player.gender;


		// Other customize types change neither the bean nor the character, yet SetStance(false)
		// below still disables this button.
		switch (MonoInstance<CreaterCtrl>.Instance.customizeType) {
		case CreaterCtrl.CustomizeType.Hair:
		                                                                                        
                
            bean.hair = name;
                costume.itemName = bean.hair;
			MonoInstance<LWFPlayerManageUtil>.Instance.SetCharacterHair (costume);		
			break;
		case CreaterCtrl.CustomizeType.Eye:
                      
                bean.eye = name;
                costume.itemName = bean.eye;
			MonoInstance<LWFPlayerManageUtil>.Instance.SetCharacterEye (costume);
			break;
		case CreaterCtrl.CustomizeType.Mouth:
			                                                
                bean.mouth = name;
                costume.itemName = bean.mouth;
			MonoInstance<LWFPlayerManageUtil>.Instance.SetCharacterMouth (costume);
			break;
		}

		SetStance (false);
	}

	public void SetStance (bool isActive)
	{
		gameObject.GetComponent<UIButton> ().isEnabled = isActive;
	}
		
}
