/// <summary>
/// Posts the general stage submit under the method name "member.stage.submit.tutorial".
/// </summary>
public class StageGeneralMethodSubmitTutorial : StageGeneralMethodSubmit {
    public override string methodName {
        get { return base.methodName + ".tutorial"; }
    }
}
