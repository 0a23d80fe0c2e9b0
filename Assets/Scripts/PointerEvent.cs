/// <summary>
/// Tutorial event that adds a pointer action plus loop and frame flags.
/// </summary>
public class PointerEvent : TutorialEvent
{
    public TutorialEventLists.PointerAction action;
    public bool loop;
    public bool frame;
}
