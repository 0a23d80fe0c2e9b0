/// <summary>
/// Equip variant whose endpoint is the normal one plus ".tutorial".
/// </summary>
public class InventoryMethodEquipTutorial : InventoryMethodEquip
{
    public override string methodName
    {
        get { return base.methodName + ".tutorial"; }
    }
}
