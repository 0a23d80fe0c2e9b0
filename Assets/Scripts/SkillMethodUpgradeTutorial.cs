/// <summary>
/// Upgrade request variant that targets the base method name plus .tutorial, which gives
/// member.skill.upgrade.tutorial.
/// </summary>
public class SkillMethodUpgradeTutorial : SkillMethodUpgrade
{
    public override string methodName
    {
        get { return base.methodName + ".tutorial"; }
    }
}
