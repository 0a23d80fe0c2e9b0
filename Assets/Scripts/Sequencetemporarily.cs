/// <summary>
/// Pairs a sequence index with a tutorial sequence type, with no behaviour.
/// </summary>
public class Sequencetemporarily
{
    public int sequenceIndex;
    public TutorialEventLists.SequenceType type;
}
