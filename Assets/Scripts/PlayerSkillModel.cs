/*
 * Holds the player's skills with lookups by id and by skillID, and splits them into gem-combo and
 * passive groups. SetPlayerSkillList rebuilds every derived collection, and UpdatePlayerSkill
 * calls it again after each change. GenerateGemCombo turns a gem count into a combo skill, using
 * the highest combo as a ceiling and a chance roll for lower counts. SkillGemComboComparer orders
 * combos by gemNumber for that search.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
public class PlayerSkillModel : ICloneable {
    public Skill playerSelectedSkill { get; private set; }   
    public List<Skill> playerSkillList { get; private set; }
    public Dictionary<int, Skill> playerSkillDict { get; private set; }
    public Dictionary<int, Skill> RefIDplayerSkillDict { get; private set; }

    public List<Skill> skillComboList { get; private set; }
    public List<Skill> skillPassiveList { get; private set; }

    /// <summary>
    /// Tracks the gem-combo skill with the largest gemNumber. When two share the largest value, the
    /// first one in list order wins.
    /// </summary>
    private Skill highestGemCombo;

    public void SetPlayerSkillList(List<Skill> skillList)
    {
        playerSkillList = skillList;
        playerSkillDict = new Dictionary<int, Skill>();
        RefIDplayerSkillDict = new Dictionary<int, Skill>();

        skillComboList = new List<Skill>();
        skillPassiveList = new List<Skill>();
        highestGemCombo = null;


        foreach (var skill in playerSkillList)
        {
            if(skill.type == SkillType.GemCombo)
            {
                if(highestGemCombo.IsNull() || skill.gemNumber > highestGemCombo.gemNumber)
                {
                    highestGemCombo = skill;
                }

                skillComboList.Add(skill);
            }
            else if(skill.type == SkillType.Passive || skill.type == SkillType.PassiveSpecial)
            {
                skillPassiveList.Add(skill);
            }
            // Every skill is indexed by both keys, whatever its type. A duplicate id or skillID
            // throws.
            playerSkillDict.Add(skill.id, skill);
            RefIDplayerSkillDict.Add(skill.skillID, skill);
        }
    }

    public void SetPlayerSelectedSkillByID(int id)
    {
        if(playerSkillDict.ContainsKey(id))
        {
            playerSelectedSkill = playerSkillDict[id];
        }
        else
        {
            playerSelectedSkill = null;
            Debug.LogWarning("SetPlayerSelectedSkillByID not found key " + "\"" + id + "\"" + " in playerSkillDict.");
        }
    }

    public void SetPlayerSelectedSkillByRefID(int refID)
    {
        playerSelectedSkill = playerSkillList.Find(playerSkill => playerSkill.skillID == refID);
    }

    public void SetPlayerSelectedSkill(Skill skill)
    {
        playerSelectedSkill = skill;
    }

    public Skill GenerateGemCombo(int gemNumber)
    {
        if (skillComboList.IsNotNull() && skillComboList.Count > 0)
        {
            // Any gem count at or above the highest combo's gemNumber returns that combo without a
            // chance roll.
            if(gemNumber >= highestGemCombo.gemNumber)
            {
                return highestGemCombo;
            }

            // Sorting reorders skillComboList itself, ascending by gemNumber.
            skillComboList.Sort(new SkillGemComboComparer());

            foreach (Skill s in skillComboList)
            {
                if (s.gemNumber == gemNumber)
                {
                    var gemLv = (SkillGemLevel)s.sl;
                    // Random.Range with int arguments yields 0 to 99, and the check uses <=. For
                    // example, chance 30 succeeds on 31 of 100 rolls.
                    int chance = UnityEngine.Random.Range(0, 100);
                    if (chance <= gemLv.chance)
                    {
                        return s;
                    }
                    else
                    {
                        // Only the first combo with a matching gemNumber is tried. A failed roll
                        // returns null without checking other combos with the same count.
                        return null;
                    }
                }
            }
        }
        return null;
    }

    public Skill GetSpacialPassive(string skillName)
    {
        if (skillPassiveList.IsNotNull() && skillPassiveList.Count > 0)
        {
            foreach (Skill s in skillPassiveList)
            {
                if (s.name == skillName)
                {
                    return s;
                }
            }          
        }
        return null;
    }

    public Skill GetSkillFromID(int skillID)
    {
        // Keyed by id. Throws KeyNotFoundException for an unknown id, unlike GetSkillFromRefID.
        return playerSkillDict[skillID];
    }

    public Skill GetSkillFromRefID(int skillID)
    {
        if (RefIDplayerSkillDict.ContainsKey(skillID))
        {
            return RefIDplayerSkillDict[skillID];
        }
        else
        {
            return null;
        }
    }

    public object Clone()
    {
        // MemberwiseClone is shallow, so the copy shares the same lists, dictionaries and Skill
        // objects.
        return MemberwiseClone();
    }

    public void UpdatePlayerSkill(Skill playerSkill)
    {
        bool found = false;
        for (int i = 0; i < playerSkillList.Count ; i++)
        {
            if(playerSkillList[i].skillID == playerSkill.skillID)
            {
                found = true;
                playerSkillList[i] = playerSkill;
                break;
            }
        }

        if(!found)
        {
            playerSkillList.Add(playerSkill);
        }

        // Rebuilds every dictionary and group list, and recomputes the highest combo, so the new
        // skill is reflected in all lookups.
        SetPlayerSkillList(playerSkillList);
    }
}

#region Class Helper
public class SkillGemComboComparer : IComparer<Skill>
{
    public int Compare(Skill x, Skill y)
    {
        // Subtraction gives ascending gemNumber order: negative when x has fewer gems.
        return x.gemNumber - y.gemNumber;
    }
}
#endregion
