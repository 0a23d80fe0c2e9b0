/*
 * Represents one owned inventory item of a given category and looks up its icon in the shared
 * sprite sheet. GetSprite builds the sprite name from path plus a category suffix. For Pet items
 * it first rewrites the item's path, name and star from the guardian with the matching refId.
 * Clone returns a copy whose fusionStatus is a separate object from the original's.
 */
using UnityEngine;
using System;
using RSG;

public class ItemInventory : AbstractThumbData, ICloneable
{
    public enum Catagory{
        Weapon,
        Shield,
        Helm,
        Suite,
        Materials,
        Etc,
        Pet
    }
    public int id;
    public int refId;
    public string name;
    public int star;
    public int exp;
    public Catagory catagory;
    public string path;
    public int assetBundlePathID;
    public bool islock;
    public FusionStatusView fusionStatus = new FusionStatusView ();
    public InventoryType inventoryType { get; protected set;}

    /// <summary>
    /// Both prices are virtual and return 0 unless a subclass overrides them; SellConfirmDialog
    /// totals GetSalePrice over its list.
    /// </summary>
    public virtual int GetBuyPrice()
    {
    return 0;
    } 
    public virtual int GetSalePrice()
    {
        return 0;
    }
    public Sprite GetSprite()
    {
        Sprite result = null;
        // Materials has no case here, so its result stays null. Example: a Weapon with path
        // "sword01" looks up "sword01_Weapon".
        switch (catagory) {
        case Catagory.Weapon:
                result = MonoInstance<SpriteSheetUtil>.Instance.GetSpriteByName (path + "_Weapon");
                break;
            case Catagory.Helm:
                result = MonoInstance<SpriteSheetUtil>.Instance.GetSpriteByName (path + "_Helm");
                break;
            case Catagory.Shield:
                result = MonoInstance<SpriteSheetUtil>.Instance.GetSpriteByName (path + "_Shield");
                break;
            case Catagory.Suite:
                result = MonoInstance<SpriteSheetUtil>.Instance.GetSpriteByName (path + "_Suite");
                break;
            case Catagory.Etc:
                result = MonoInstance<SpriteSheetUtil>.Instance.GetSpriteByName (path);
                break;
            case Catagory.Pet:
                // Each call overwrites this item's own path, name and star, so after the first Pet
                // call path already holds the full icon name.
                var g = Main.GuardianManager.modelContainer.GetGuardianByRefID(refId);
                path = "icon_guardian_"+g.path;
                name = g.name+" SoulStone";
                star = (int)g.star;
                result = MonoInstance<SpriteSheetUtil>.Instance.GetSpriteByName (path);
                break;
        }
        return result;
    }

    public object Clone()
    {
        // MemberwiseClone copies fields shallowly, so fusionStatus is then replaced with the
        // result of its own Clone and is not the original's reference.
        var obj = (ItemInventory)this.MemberwiseClone ();
        obj.fusionStatus = (FusionStatusView)this.fusionStatus.Clone ();
        return obj;
    }
}
