/// <summary>
/// Same submit request as its base, sent to the base method name with .tutorial appended.
/// </summary>
public class SkillMethodSubmitTutorial : SkillMethodSubmit
{
    public override string methodName
    {
        get { return base.methodName + ".tutorial"; }
    }
}
