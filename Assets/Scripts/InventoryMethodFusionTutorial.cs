/// <summary>
/// Fusion variant whose endpoint is the normal one plus ".tutorial".
/// </summary>
public class InventoryMethodFusionTutorial : InventoryMethodFusion
{
    public override string methodName
    {
        get { return base.methodName + ".tutorial"; }
    }
}
