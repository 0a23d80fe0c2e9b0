/*
 * A user seen as a friend or helper, with friend-list state, gift and help time stamps, and an
 * attack total.
 */
using System;

public class Friend : User
{
	public FriendStance friendStance;
	public int memberfriendID;
	public string FBID;
	public DateTime energyGiftTimeStamp;
	public DateTime helpTimeStamp;
	public TrainingLevel trainingAttack;
	public bool isUse;
	public int friendAtk;

	public bool isFriend
	{
		get { return friendStance == FriendStance.FriendList; }
	}

	/// <summary>
	/// Adds base attack, the attack of the four equipped items and the attack training value; call
	/// it after those fields are set, as GeneratePJ does.
	/// </summary>
	public void GenerateStat()
	{
		friendAtk = baseLevelStatus.atk
			+ weapon.equipedLevel.atk
			+ shield.equipedLevel.atk
			+ helm.equipedLevel.atk
			+ suite.equipedLevel.atk
			+ trainingAttack.value;
	}
}
