/*
 * Holds the stat and price row for one level of an equipment item, plus the bonus items listed for
 * fusion; BonusFusionItem pairs an item id with a multiplier.
 */
using System.Collections.Generic;

public class EquipLevel : System.ICloneable
{
    public int hp;
    public int mg;
    public int atk;
    public int cri;
    public int coinRate;
    public int hpRate;
    public int guardianRate;
    public int maxExp;
    public int buy;
    public int sale;
    public int level;
    public int fusionPrice;
    public int requireItem;
    public InventoryType requireType;
    public int ticketValue = 1;

    public List<BonusFusionItem> bonusItems = new List<BonusFusionItem>();

    /// <summary>
    /// MemberwiseClone is shallow, so the clone shares the same bonusItems list as the original.
    /// </summary>
    public object Clone()
    {
        return this.MemberwiseClone();
    }
}

public class BonusFusionItem : System.ICloneable
{
    public int itemID;
    public int multiplier;

    public BonusFusionItem(int itemID, int multiplier)
    {
        this.itemID = itemID;
        this.multiplier = multiplier;
    }

    public object Clone()
    {
        return this.MemberwiseClone();
    }
}
