/// <summary>
/// An abstract base type for quest conditions that declares no members.
/// </summary>
public abstract class QuestCondition
{
}
