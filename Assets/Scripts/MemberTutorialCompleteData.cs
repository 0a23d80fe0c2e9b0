/// <summary>
/// Read-only flag saying whether the player has finished the tutorial.
/// </summary>
public class MemberTutorialCompleteData
{
    public MemberTutorialCompleteData(bool isTutorialComplete)
    {
        this.isTutorialComplete = isTutorialComplete;
    }

    public bool isTutorialComplete { get; private set; }
}
