public enum QuestType
{
}
