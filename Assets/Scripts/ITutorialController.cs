/// <summary>
/// Told when a tutorial sequence, given by key, number and type, is done.
/// </summary>
public interface ITutorialController
{
	bool OnSequenceDone(string key, int currentSequence, TutorialEventLists.SequenceType currentSequenceType);
}
