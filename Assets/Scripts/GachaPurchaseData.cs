/*
 * Holds the parsed result of a gacha purchase: the drawn items, the member's coin and diamond
 * values, inventories, guardians and unlocked achievements, all set once by the constructor.
 */
using System.Collections.Generic;

public class GachaPurchaseData
{
    public List<ShopGachaData> gachaItems;
    public int coin;
    public int diamond;
    public PlayerInventories inventories;
    public List<Guardians> guardians;

    public GachaPurchaseData (List<ShopGachaData> gachaItems,
                              int coin,
                              int diamond,
                              PlayerInventories inventories,
                              List<Guardians> guardians,
                              UnlockedAchievements unlockedAchievements)
    {
        this.gachaItems = gachaItems;
        this.coin = coin;
        this.diamond = diamond;
        this.inventories = inventories;
        this.guardians = guardians;
        this.unlockedAchievements = unlockedAchievements;
    }

    public UnlockedAchievements unlockedAchievements { get; private set; }

    /// <summary>
    /// Returns the items in the order of gachaItems; entries whose type matched no case in the
    /// parser add null items.
    /// </summary>
    public List<ItemInventory> GetItemList ()
    {
        List<ItemInventory> result = new List<ItemInventory> ();
        gachaItems.ForEach ((ShopGachaData gacha) => {
            result.Add (gacha.item);
        });
        return result;
    }
}
