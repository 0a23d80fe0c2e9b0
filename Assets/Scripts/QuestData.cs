/// <summary>
/// Abstract base for quest definitions. Id, name, description, icon URL and type are set once by
/// the constructor and cannot be changed from outside the class.
/// </summary>
public abstract class QuestData
{
	protected QuestData(int id, string name, string description, string iconUrl, QuestType questType)
	{
		this.id = id;
		this.name = name;
		this.description = description;
		this.iconUrl = iconUrl;
		this.questType = questType;
	}

	public int id { get; private set; }
	public string name { get; private set; }
	public string description { get; private set; }
	public string iconUrl { get; private set; }
	public QuestType questType { get; private set; }
}
