/*
 * Holds one level's guardian stats as anti-cheat obscured ints, plus the skill data for that
 * level. The full constructor copies the stat arguments and builds a GuardianSkillData from the
 * trailing skill arguments.
 */
using System;
using CodeStage.AntiCheat.ObscuredTypes;

public class GuardianLevel : ICloneable
{
    public GuardianSkillData guardianSkillData;

    public ObscuredInt level = 0;
    public ObscuredInt hp = 0;
    public ObscuredInt atk = 0;

    public ObscuredInt mg = 0;
    public ObscuredInt cri = 0;
    public ObscuredInt coin = 0;
    public ObscuredInt healRate = 0;
    public ObscuredInt guardianRate = 0;

    public ObscuredInt maxSoul = 0;
    /// <summary>
    /// Neither constructor sets this, so it stays 0 unless assigned later.
    /// </summary>
    public ObscuredInt attackDamage = 0;

    public GuardianLevel()
    {

    }

    public GuardianLevel(int level, int maxSoul, int hp, int atk
                         , int mgRate, int criRate, int coinRate
                         , int healRate, int guardianRate
                         , SkillType type, string skillName
                         , string summary, int value, int turn
                         , int frequency, int mgUse)
    {
        this.level = level;
        this.hp = hp;
        this.atk = atk;
        // The mgRate, criRate and coinRate arguments are stored in the shorter-named fields mg,
        // cri and coin.
        this.mg = mgRate;
        this.cri = criRate;
        this.coin = coinRate;
        this.healRate = healRate;
        this.guardianRate = guardianRate;
        this.maxSoul = maxSoul;

        this.guardianSkillData = new GuardianSkillData(type, skillName
                                                       , summary, value, turn
                                                       , frequency, mgUse);
    }

    public object Clone()
    {
        // MemberwiseClone is shallow, so the clone and the original share one guardianSkillData
        // object.
        return this.MemberwiseClone();
    }
}
