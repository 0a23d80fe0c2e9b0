/*
 * Describes a guardian and the player's copy of it, with most values in obscured types. The level
 * property drives the rest: each assignment looks the level up in guardianLevelList and stores the
 * matching GuardianLevel, so the list must be set before level is written. Level lookups clamp at
 * the last list entry. The class can also build a SoulStone carrying its refID and star, and fetch
 * its icon sprite by name.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class Guardians : ICloneable
{
	public int assetBundlePathID;
	public string pathByte = string.Empty;
	public string pathTexture = string.Empty;
	public string path;
	public string linkage_name;

	public ObscuredInt id; //Local guardian id
	public ObscuredInt refID; //ForeignKey (guardian.id, soulStone.id)

	public ElementType element;
	public string name;

	/// <summary>
	/// Backing field for level; only writes through the level property refresh guardianLevel.
	/// </summary>
	private ObscuredInt _level;
	public ObscuredBool onDesk;

	public GuardianLevel guardianLevel;

	public ObscuredInt star = 0;
	public ObscuredInt soul = 0;
	public ObscuredFloat damageAttack = 10f; //AttackSkill

	public ObscuredBool gateComplete = false;
	public ObscuredBool isActive = false;

	public ObscuredFloat guardianMg = 0;
	public ObscuredInt petIndex = 0;

	public List<GuardianLevel> guardianLevelList;
	public Dictionary<int, GuardianLevel> guardianLevelDict;

	public Guardians()
	{

	}

	/// <summary>
	/// The guardianID argument goes into refID, not id. Level is not set here, so guardianLevel
	/// stays null until level is assigned.
	/// </summary>
	public Guardians(ElementType element, string name
	                 , string pathByte, string pathTexture
	                 , string linkage_name, int star
	                 , int guardianID, List<GuardianLevel> guardianLevelList
	                 , int assetBundlePathID)
	{
		this.assetBundlePathID = assetBundlePathID;
		this.element = element;
		this.star = star;
		this.name = name;
		this.pathByte = pathByte;
		this.pathTexture = pathTexture;
		this.linkage_name = linkage_name;
		this.refID = guardianID;
		this.guardianLevelList = guardianLevelList;
	}

	/// <summary>
	/// True only when level is above 0.
	/// </summary>
	public ObscuredBool isOn
	{
		get{
			return level > 0;
		}
	}

	/// <summary>
	/// Count minus one, which is the top level when the list has one entry per level starting at 0.
	/// It throws if the list is null.
	/// </summary>
	public int maxLevel
	{
		get
		{
			return this.guardianLevelList.Count - 1;
		}
	}

	/// <summary>
	/// The list is read when level is assigned here, so guardianLevel ends up null if
	/// guardianLevelList has not been set yet.
	/// </summary>
	public void SetVarFromMemberAPI(int id, int refID, int level, int soul)
	{
		this.id = id;
		this.refID = refID;
		this.level = level;
		this.soul = soul;
	}

	public int level
	{
		get
		{
			return this._level;
		}
		set
		{
			this._level = value;
			guardianLevel = GetGuardianLevelFromLevel(this._level);
		}
	}

	public GuardianLevel GetNextGuardianLevel()
	{
		// At the top level this gives the current entry again: with levels 0 to 5 (Count 6) and
		// level 5, it asks for 6, which clamps to 5.
		return GetGuardianLevelFromLevel(this._level + 1);
	}

	public GuardianLevel GetGuardianLevelFromLevel(int level)
	{
		// A null or empty list, or a negative level, gives null.
		if(guardianLevelList.IsNull()
		   || guardianLevelList.Count == 0
		   || level < 0)
		{
			return null;
		}

		// Example: with Count 6, a request for level 9 becomes level 5.
		if(level >= guardianLevelList.Count - 1)
		{
			level = guardianLevelList.Count - 1;
		}

		// Matches on each entry's level field, not its list index, so a level with no entry gives
		// null.
		return guardianLevelList.Find(gl => gl.level == level);
	}

	public object Clone()
	{
		// Shallow copy: the clone shares guardianLevelList, guardianLevelDict and guardianLevel
		// with the original.
		return this.MemberwiseClone();
	}

	public SoulStone TurnGuardianToSoulStone(int soul)
	{
		SoulStone ss = new SoulStone();
		ss.refId = this.refID;
		// The soul count comes from the argument, not from this guardian's own soul field.
		ss.soul = soul;
		ss.star = this.star;
		return ss;
	}

	public Sprite GetGuardianIcon()
	{
		// The sprite name is built from the lowercased path field, not from pathTexture.
		return SpriteSheetUtil.Instance.GetSpriteByName("icon_guardian_" + path.ToLower());
	}
}
