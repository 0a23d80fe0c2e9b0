/*
 * Equipment item model. The level setter keeps equipedLevel pointing at the matching row of
 * equipListLevel, and prices are read from that row. Setting equipmentType also sets the inherited
 * catagory by numeric cast, so the two enums must keep matching values.
 */
using System.Collections.Generic;

public class EquipmentInventory : ItemInventory, System.ICloneable, System.IComparable<EquipmentInventory>
{
    public enum HairStyle
    {
        Normal,
        Short,
        Clipping
    }

    public ElementType elementType;
    public HairStyle style;
    public int sellPrices;
    public EquipLevel equipedLevel;
    public List<EquipLevel> equipListLevel;

    private EquipmentType _equipmentType;
    public EquipmentType equipmentType
    {
        get { return _equipmentType; }
        set
        {
            _equipmentType = value;
            catagory = (Catagory)_equipmentType;
        }
    }

    private int _level;
    public int level
    {
        get
        {
            return _level;
        }
        set
        {
            _level = value;
            // Find returns null when no row has this level, which makes both price getters return
            // 0; equipListLevel must be set before level is assigned.
            equipedLevel = GetEquipmentLevel(_level);
        }
    }

    public EquipmentInventory()
    {
        inventoryType = InventoryType.Equipment;
    }
    
    public EquipLevel GetEquipmentLevel(int targetLevel)
    {
        return equipListLevel.Find(equipLevel => equipLevel.level == targetLevel);
    }

    public UnityEngine.Sprite GetElementSprite()
    {
        switch (elementType)
        {
            case ElementType.Normal: return MonoInstance<SpriteSheetUtil>.Instance.GetSpriteByName("Normal_EL");
            case ElementType.Fire: return MonoInstance<SpriteSheetUtil>.Instance.GetSpriteByName("Fire_EL");
            case ElementType.Electric: return MonoInstance<SpriteSheetUtil>.Instance.GetSpriteByName("Electric_EL");
            case ElementType.Water: return MonoInstance<SpriteSheetUtil>.Instance.GetSpriteByName("Water_EL");
            case ElementType.Ground: return MonoInstance<SpriteSheetUtil>.Instance.GetSpriteByName("Ground_EL");
        }
        // Element types not listed above fall back to the Normal sprite.
        return MonoInstance<SpriteSheetUtil>.Instance.GetSpriteByName("Normal_EL");
    }

    public override int GetBuyPrice()
    {
        if (equipedLevel.IsNull())
        {
            return 0;
        }
        return equipedLevel.buy;
    }

    public override int GetSalePrice()
    {
        if (equipedLevel.IsNull())
        {
            return 0;
        }
        return equipedLevel.sale;
    }

    public int CompareTo(EquipmentInventory eq)
    {
        // The comparison is swapped so higher star counts sort first, e.g. star 5 before star 3;
        // equal stars then order by refId and id ascending.
        int c = eq.star.CompareTo(star);
        if (c == 0)
        {
            c = refId.CompareTo(eq.refId);
        }
        if (c == 0)
        {
            c = id.CompareTo(eq.id);
        }
        return c;
    }
}
