/*
 * A gender button. Unless a preview swap is in progress, a click sets the player's gender,
 * rebuilds the preview and refreshes the buttons. SetStance disables the button for the gender
 * already chosen.
 */
using UnityEngine;

public class GenderChoose : MonoBehaviour {

	public Gender gender;

	void Awake () {
        SetStance();
	}

	void OnClick(){
        if (!MonoInstance<CreaterCtrl>.Instance.onChangeGender) GenderCheckSelf();
	}

    public void GenderCheckSelf(){
        Main.GameManager.player.gender = gender;
        MonoInstance<CreaterCtrl>.Instance.GeneratePlayerSimple();
        MonoInstance<CreaterCtrl>.Instance.AllGenderStance();
        SetStance();
	}

    public void SetStance(){
        gameObject.GetComponent<UIButton>().isEnabled = (gender == Main.GameManager.player.gender) ? false : true;
    }
}
