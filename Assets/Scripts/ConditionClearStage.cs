/// <summary>
/// Quest condition subtype that holds a private integer condition value.
/// </summary>
public class ConditionClearStage : QuestCondition
{
    private int conditionValue;
}
