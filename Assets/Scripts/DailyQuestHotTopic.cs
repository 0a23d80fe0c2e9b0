/// <summary>
/// Empty class with no members, holding no data or behavior.
/// </summary>
public class DailyQuestHotTopic {}
