/*
 * Per-level enemy stats; Clone makes a shallow memberwise copy, which Enemy.DeepClone uses so a
 * clone tracks hp and turns on its own instance.
 */
using System;
using CodeStage.AntiCheat.ObscuredTypes;

public class EnemyLevel : System.ICloneable
{
	public ObscuredInt level;
	public ObscuredInt maxHp;
	public ObscuredInt hp;
	public ObscuredInt atk;
	public ObscuredInt criticalAtk;
	public ObscuredInt criticalRate;
	public ObscuredInt turnToAtk;
	public ObscuredInt turnToSkill;
	public ObscuredInt fequencyTurn;
	public EnemySkillData enemySkill;

	#region ICloneable Members

	public object Clone()
	{
		return this.MemberwiseClone();
	}

	#endregion
}
