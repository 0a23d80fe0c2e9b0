using System.Collections.Generic;
using UnityEngine;

public class FriendManager : MonoBehaviour
{
	public const string TUTORIAL_FRIEND_NAME = "PJ";

	// The friends and strangers who can help in the next stage.
	public List<Friend> buddyList = new List<Friend>();

	public void SetFriendStageData(MemberFriendStageData friendStageData)
	{
		// Friends come first and strangers after them, in the order the server sent.
		buddyList = new List<Friend>(friendStageData.assistFriends);
		buddyList.AddRange(friendStageData.assistStranger);
	}

	// The tutorial's one helper, PJ: a friend of the player's level and look.
	public void GeneratePJ()
	{
		// The player needs an Attack training entry, or the dictionary lookup throws. The result
		// replaces the whole buddy list.
		Player player = Main.GameManager.player;
		Friend pj = new Friend
		{
			name = TUTORIAL_FRIEND_NAME,
			level = player.level,
			gender = player.gender,
			hair = player.hair,
			eye = player.eye,
			mouth = player.mouth,
			weapon = player.weapon,
			shield = player.shield,
			helm = player.helm,
			suite = player.suite,
			trainingAttack = player.trainings.playerTrainingDataDict[TrainingType.Attack].trainingLevel,
			playerSkillModel = player.playerSkillModel,
			friendStance = FriendStance.FriendList
		};
		pj.GenerateStat();
		buddyList = new List<Friend> { pj };
	}
}
