/// <summary>
/// Quest condition subtype that holds private skill reference id and lv integers.
/// </summary>
public class ConditionUnlockSkill : QuestCondition
{
    private int skillRefId;
    private int lv;
}
