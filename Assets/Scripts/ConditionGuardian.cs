/// <summary>
/// Quest condition subtype that holds a private guardian ID integer.
/// </summary>
public class ConditionGuardian : QuestCondition
{
    private int guardianID;
}
