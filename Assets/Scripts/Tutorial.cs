/// <summary>
/// Pairs a sequence type with a tutorial type; neither can change after construction.
/// </summary>
public class Tutorial
{
	public TutorialSequenceType sequenceType
	{
		get;
		private set;
	}

	public TutorialType type
	{
		get;
		private set;
	}

	public Tutorial(TutorialSequenceType sequenceType, TutorialType type)
	{
		this.sequenceType = sequenceType;
		this.type = type;
	}
}
