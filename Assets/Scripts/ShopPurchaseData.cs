/*
 * Holds a shop purchase result with coin, diamond and item type. The two constructors are
 * alternatives: one fills inventory and leaves guardians null, the other fills guardians and
 * leaves inventory null, so readers must check which one is set.
 */
using System.Collections.Generic;

public class ShopPurchaseData
{
    public int coin;
    public int diamond;
    public ShopItemType type;
    public List<Guardians> guardians;
    public PlayerInventories inventory;

    public ShopPurchaseData (int coin,
                             int diamond,
                             ShopItemType type,
                             PlayerInventories inventory)
    {
        this.coin = coin;
        this.diamond = diamond;
        this.type = type;
        this.inventory = inventory;
    }

    public ShopPurchaseData (int coin,
                             int diamond,
                             ShopItemType type,
                             List<Guardians> guardians)
    {
        this.coin = coin;
        this.diamond = diamond;
        this.type = type;
        this.guardians = guardians;
    }
}
