namespace TutorialEventLists
{
	// The NPC's face; the value is the number of its sprite "cat_<n>".
	public enum NPCEMotion
	{
		/// <summary>
		/// Members take 0 to 4 in this order; inserting one shifts later values.
		/// </summary>
		Normal,
		Happy,
		Surprise,
		Sad,
		Angry
	}
}
