/// <summary>
/// Quest condition subtype that holds a private monster reference id integer.
/// </summary>
public class ConditionKillMonster : QuestCondition
{
    private int mobRefId;
}
