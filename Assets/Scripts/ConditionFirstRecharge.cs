/// <summary>
/// Quest condition subtype for a first recharge, with no extra state.
/// </summary>
public class ConditionFirstRecharge : QuestCondition
{
}
