namespace TutorialEventLists
{
	// A step of a sequence: the NPC talks before its action, it only acts, or it is the save point of the sequence.
	public enum SequenceType
	{
		Talk,
		Action,
		/// <summary>
		/// Marked by ":S" in Sequences; the other two by ":N" and no suffix.
		/// </summary>
		Save
	}
}
