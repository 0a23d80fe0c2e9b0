/*
 * Computes a stage's multiplied exp and energy cost; Visit must store the stage before either
 * getter is called.
 */
using UnityEngine;

public class StageCalculate : StageVisitor
{
    private Stage stage;

    public void Visit(Stage stage)
    {
        this.stage = stage;
    }

    public int GetCalculateExp()
    {
        return (int)(stage.exp * GameCalculator.GetExpMultiplier());
    }

    public int GetCalculateEnergy()
    {
        var energyUse = stage.energyUse * GameCalculator.GetEnergyMultipier();
        // Energy rounds up (5 × 1.5 = 7.5 gives 8), while exp is truncated by the int cast.
        return Mathf.CeilToInt(energyUse);
    }
}
