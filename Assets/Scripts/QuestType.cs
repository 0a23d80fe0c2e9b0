/// <summary>
/// Declares no named values, so a QuestType value comes only from a cast or the default 0.
/// </summary>
public enum QuestType
{
}
