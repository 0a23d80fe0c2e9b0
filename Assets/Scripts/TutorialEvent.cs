/// <summary>
/// One tutorial step: its key, its scene and its kind.
/// </summary>
public class TutorialEvent
{
	public string key;
	public GameManager.Scene scene;
	public TutorialEventLists.SequenceType type;
}
