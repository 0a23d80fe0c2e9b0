/// <summary>
/// An event's value from its value field; EventContainer reads an absent event as 0.
/// </summary>
public class GameEvent
{
	public float value;
}
