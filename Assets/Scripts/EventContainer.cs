/// <summary>
/// Holds the latest EventData and reads each event's value from it. Every multiplier and the gacha
/// discount is 0 until data is stored, or when that event is absent; for example, with no gold
/// event goldMultiplier is 0, not 1. UpdateEventData replaces the whole set at once.
/// </summary>
public class EventContainer : Singleton<EventContainer>
{
	public EventData eventData { get; private set; }

	public GameEvent gameEventGachaDiscount { get { return eventData == null ? null : eventData.gachaDiscount; } }
	public float gachaDiscount { get { return ValueOf(gameEventGachaDiscount); } }
	public float expMultiplier { get { return ValueOf(eventData == null ? null : eventData.exp); } }
	public float energyMultiplier { get { return ValueOf(eventData == null ? null : eventData.energy); } }
	public float dropRateMultiplier { get { return ValueOf(eventData == null ? null : eventData.dropRate); } }
	public float goldMultiplier { get { return ValueOf(eventData == null ? null : eventData.gold); } }
	public float powerUpMultiplier { get { return ValueOf(eventData == null ? null : eventData.powerUp); } }

	public void UpdateEventData(EventData eventData)
	{
		this.eventData = eventData;
	}

	private static float ValueOf(GameEvent gameEvent)
	{
		return gameEvent == null ? 0f : gameEvent.value;
	}
}
