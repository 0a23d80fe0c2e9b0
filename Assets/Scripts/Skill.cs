/*
 * Models a skill as a list of per-level stat entries plus prerequisite conditions, and keeps a
 * current level whose matching entry is cached in sl. Setting level clamps it to maxLevel, which
 * is the list count minus one, and then looks up the entry whose indexLevel equals the clamped
 * value. Clone deep-copies the level entries, so a copy's level list and sl are separate objects
 * from the original's. SkillCondition pairs a required skill ID with a required level.
 */
using System;
using System.Collections.Generic;
using System.Security;

public class Skill : ICloneable
{

	public int id;
	public int skillID;

	public string name;
    public string iconPath;
    
    public int assetBundlePathID;

    public string summary;
    public string shortSummary;

    public SkillType type;

	public int unlockLevel;

    public int gemNumber;

    /// <summary>
    /// Cached entry for the current level. The level setter and Clone refresh it, and the short
    /// constructor sets it directly.
    /// </summary>
    public SkillLevel sl;
    public List<SkillLevel> skillLevel;
    public SkillCondition[] skillCondition;

    public Skill()
	{

	}

    /// <summary>
    /// Builds a standalone skill whose only level data is sl, created with mpUse and priceForLearn
    /// at zero. The skillLevel list stays null and level stays 0.
    /// </summary>
    public Skill(string name, string iconPath, int type, int level, int value, int turn, int fequency)
    {
        SkillLevel skillLevel = new SkillLevel(level,value,turn,fequency,0,0);
        this.name = name;
        this.type = (SkillType)type;
        this.sl = skillLevel;
        this.iconPath = iconPath;

    }

    public Skill(int skillID, string name, string skillShortSummary, string summary, int type, int level, int maxLevel, int unlockLevel, int gemNumber, List<SkillLevel> skillLevel, List<SkillCondition> skillCondition)
	{
		this.skillID = skillID;
		this.name = name;
        this.shortSummary = skillShortSummary;
        this.summary = summary;
        this.type = (SkillType)type;
		this.unlockLevel = unlockLevel;

        this.gemNumber = gemNumber;

        if (skillLevel.IsNotNull())
        {
            this.skillLevel = skillLevel;
        }

        if (skillCondition.IsNotNull())
        {
            this.skillCondition = new SkillCondition[skillCondition.Count];
            this.skillCondition = skillCondition.ToArray();
        }
		
		// Assigned last because the setter reads skillLevel through maxLevel and GetSkillLevel.
		this.level = level;

	}


    public int maxLevel
    {
        get
        {
            return skillLevel.Count - 1;
        }
    }

    public int level
    {
        get
        {
            return _level;
        }

        set
        {

            _level = value;
            // This is only an upper clamp. With entries indexed 0 to 3, maxLevel is 3, so setting
            // 5 stores 3 and caches entry 3.
            if (_level > maxLevel)
            {
                _level = maxLevel;
            }

            
            this.sl = GetSkillLevel();
           
        }
    }
    private int _level;

    public SkillLevel GetSkillLevel()
    {
        return GetSkillLevel(level);
    }
    /// <summary>
    /// Searches by indexLevel rather than by list position, so the entries need not be sorted.
    /// Returns null when no entry has the clamped index.
    /// </summary>
    public SkillLevel GetSkillLevel(int level)
    {
        int _level = level;

        if (_level >= maxLevel)
        {
            _level = maxLevel;
        }

        for (int i = 0; i < skillLevel.Count; i++)
        {
            if (skillLevel[i].indexLevel == _level)
            {
                return skillLevel[i];
            }
        }

        return null;
    }

    public object Clone()
    {
        Skill ss = (Skill)this.MemberwiseClone();

        if (skillLevel.IsNotNull())
        {
            ss.skillLevel = new List<SkillLevel>(skillLevel);
            ss.skillLevel.Clear();

            foreach (SkillLevel s in this.skillLevel)
            {
                ss.skillLevel.Add((SkillLevel)s.Clone());
            }
            // Re-resolved so the copy's sl points into its own cloned list. Without a list, sl and
            // the skillCondition array stay shared with the original.
            ss.sl = ss.GetSkillLevel();
        }

        return ss;
    }
    
}

public class SkillCondition
{
    
    public int conditionSkillID;
    public int conditionSkillLevel;

    public SkillCondition(int id, int level )
    {
        conditionSkillID = id;
        conditionSkillLevel = level;
    }

}

public class SkillGemLevel : SkillLevel
{
    public int chance;

    public SkillGemLevel()
    {

    }

    public SkillGemLevel(int index, int value, int chance, int priceFoeLearn)
    {
        this.indexLevel = index;
        this.value = value;
        this.priceForLearn = priceFoeLearn;
        this.chance = chance;
    }
    
}

public class SkillLevel : ICloneable
{
    public int indexLevel;

    public int value;
    public int turn;
    public int fequency;
    public int mpUse;
    
    public int maxTurn;

    public int priceForLearn;

    public SkillLevel()
    {
        
    }

    public SkillLevel(int index, int value, int turn, int fequency, int mgUse, int priceForLearn)
    {
        this.indexLevel = index;
        this.value = value;
        this.turn = turn;
        this.fequency = fequency;
        this.mpUse = mgUse;
        this.priceForLearn = priceForLearn;
    }

    /// <summary>
    /// Every field is an int, so the memberwise copy is independent. A SkillGemLevel stays a
    /// SkillGemLevel, keeping its chance.
    /// </summary>
    public object Clone()
    {

        return this.MemberwiseClone();

    }
}
