/*
 * The kinds of pointer gesture: a click, a hold or a drag.
 */
namespace TutorialEventLists
{
	public enum PointerAction
	{
		Click,
		Hold,
		Drag
	}
}
