/*
 * Holds one guardian skill's type, name, summary text and numeric values, mostly in obscured
 * types. The parameterless constructor leaves every field at its default.
 */
using CodeStage.AntiCheat.ObscuredTypes;

public class GuardianSkillData
{
    public SkillType type;
    public ObscuredString skillName;
    public ObscuredString summary;
    public ObscuredInt value;
    public ObscuredInt turn;
    public ObscuredInt frequency;
    public ObscuredInt mgUse;

    public GuardianSkillData()
    {

    }

    public GuardianSkillData(SkillType type, string skillName
                             , string summary, int value, int turn
                             , int frequency, int mgUse)
    {
        this.type = type;
        // Plain strings are stored through ObscuredString's implicit conversion.
        this.skillName = skillName;
        this.summary = summary;
        this.value = value;
        this.turn = turn;
        this.frequency = frequency;
        this.mgUse = mgUse;
    }
}
