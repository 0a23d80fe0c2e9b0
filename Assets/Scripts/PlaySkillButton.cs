/*
 * On click, makes the player character use its skill only if the game controller reports it ready.
 */
using UnityEngine;

public class PlaySkillButton : MonoBehaviour {

	void OnClick()
	{
		if(GamePlayController.Instance.ReadyToSkill())
		{
			GamePlayController.Instance.playerCharacterObj.PlayerUseSkill();
		}
	}
}
