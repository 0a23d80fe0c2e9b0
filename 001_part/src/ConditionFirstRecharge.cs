public class ConditionFirstRecharge : QuestCondition
{
}
