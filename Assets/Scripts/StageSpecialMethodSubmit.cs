/*
 * Holds the request and result types for the stage submit calls. Each request class is filled once
 * through its constructor and read by the matching Submit method, which copies its properties into
 * form fields. The result classes share BaseStageSubmitData, whose member fields are filled only
 * through SetBaseStageSubmitData. StageSubmitParserHelper makes that call after reading a reply.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The properties stay at their defaults (0 or null) until SetBaseStageSubmitData runs, so a newly
/// constructed subclass is not yet usable.
/// </summary>
public class BaseStageSubmitData {
	public int level { get; private set; }
	public int exp { get; private set; }
	public int coin { get; private set; }
	public int diamond { get; private set; }
	public int energy { get; private set; }
	public List<Guardians> guardians { get; private set; }
	public PlayerInventories playerInventories { get; private set; }
	public UnlockedAchievements unlockedAchievements { get; private set; }

	/// <summary>
	/// Sets all eight values together, and calling it again overwrites every one; the list and
	/// objects are stored as passed, not copied.
	/// </summary>
	public void SetBaseStageSubmitData(
		int level, 
		int exp, 
		int coin, 
		int diamond, 
		int energy, 
		List<Guardians> guardians, 
		PlayerInventories playerInventories,
		UnlockedAchievements unlockedAchievements) {

		this.level = level;
		this.exp = exp;
		this.coin = coin;
		this.diamond = diamond;
		this.energy = energy;
		this.guardians = guardians;
		this.playerInventories = playerInventories;
		this.unlockedAchievements = unlockedAchievements;
	}
}

/// <summary>
/// Request properties have private setters, so the values given to the constructor are the ones
/// Submit sends.
/// </summary>
public class StageBarbelTowerSubmitRequest {
	public int stageBarbelTowerID { get; private set; }
	public int coin { get; private set; }
	public StageBarbelTowerSubmitRequest(int stageBarbelTowerID, int coin) {
		this.stageBarbelTowerID = stageBarbelTowerID;
		this.coin = coin;
	}
}

public class StageBossSubmitRequest {
	public int stageBossID { get; private set; }
	public int coin { get; private set; }
	public int bossRemainHp { get; private set; }

	public StageBossSubmitRequest(int stageBossID, int coin, int bossRemainHp) {
		this.stageBossID = stageBossID;
		this.coin = coin;
		this.bossRemainHp = bossRemainHp;
	}
}

public class StageDailySubmitData : BaseStageSubmitData {
	
}

/// <summary>
/// The daily request pairs a stage ID with coin, like the barbel tower request.
/// </summary>
public class StageDailySubmitRequest {
	public int stageDailyID { get; private set; }
	public int coin { get; private set; }

	public StageDailySubmitRequest(int stageDailyID, int coin) {
		this.stageDailyID = stageDailyID;
		this.coin = coin;
	}
}

public class StageDiamondMineSubmitRequest {	
	public int stageDiamondMineID { get; private set; }
	public int coin { get; private set; }
	public int diamond { get; private set; }

	public StageDiamondMineSubmitRequest(int stageDiamondMineID, int coin, int diamond) {
		this.stageDiamondMineID = stageDiamondMineID;
		this.coin = coin;
		this.diamond = diamond;
	}	
}

/// <summary>
/// playerStages is set in the constructor, separately from the base fields, which the parser sets
/// afterwards.
/// </summary>
public class StageGeneralSubmitData : BaseStageSubmitData {	
	public StageGeneralSubmitData(PlayerStages playerStages) {
		this.playerStages = playerStages;
	}

	public PlayerStages playerStages { get; private set; }
}

public class StageGeneralSubmitRequest {
	public int stageGeneralID { get; private set; }
	public int star { get; private set; }
	public int coin { get; private set; }

	public StageGeneralSubmitRequest(int stageGeneralID, int star, int coin) {
		this.stageGeneralID = stageGeneralID;
		this.star = star;
		this.coin = coin;
	}
}

/// <summary>
/// Adds nothing to the base; the diamond mine, barbel tower and boss submits all return this type.
/// </summary>
public class StageSpecialSubmitData : BaseStageSubmitData {
	
}
