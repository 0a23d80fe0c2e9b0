public abstract class QuestCondition
{
}
