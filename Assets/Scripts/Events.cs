namespace TutorialEventLists
{
	// What the pointer asks the player to do.
	public enum Events
	{
		/// <summary>
		/// Values follow declaration order: Click is 0 and Drag is 1.
		/// </summary>
		Click,
		Drag
	}
}
