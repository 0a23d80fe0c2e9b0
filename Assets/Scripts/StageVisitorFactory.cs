/// <summary>
/// Builds a StageCalculate already bound to a stage through Accept, so its getters can be called at
/// once.
/// </summary>
public static class StageVisitorFactory
{
    public static StageCalculate CreateStageCalculate(Stage stage)
    {
        var stageCalculate = new StageCalculate();
        stage.Accept(stageCalculate);
        return stageCalculate;
    }
}
