/*
 * Reusable scroll cell for the fusion list that draws an item's sprite, stars, border and a level
 * or EXP label, and decides whether its FusionDragDropThumb can be dragged. For equipment at max
 * level it compares against the item in the fusion screen's require slot and greys out
 * non-matching ones. Init draws first and then applies the item's fusionStatus stance. Clear
 * returns the cell to a blank state before reuse.
 */
using System.Collections.Generic;
using UnityEngine;

public class FusionThumb : AbstractReuseScrollItem
{
    public UI2DSprite border;
    public UI2DSprite itemSprite;
    public UI2DSprite equiped;
    public UIGrid starGrid;
    public List<GameObject> star;
    public UILabel special;
    public ItemInventory item;

    /// <summary>
    /// Dims the border and sprite of blocked max-level equipment; Unlock and Clear restore white.
    /// </summary>
    private Color32 grey = new Color32(107, 107, 107, 255);

    public override void Init(AbstractThumbData item)
    {
        // Order matters: Draw sets colliderStance, and SetStance then overrides it when the item's
        // stance is false.
        Draw(item);
        SetStance();
    }

    public void Draw(AbstractThumbData item)
    {
        ItemInventory i = (ItemInventory)item;

        this.item = i;
        itemSprite.sprite2D = i.GetSprite();
        // Only the first i.star star objects are activated, so star must hold at least that many;
        // stars left from a previous item are hidden by ResetSprite, not here.
        for (int c = 0; c < i.star; c++)
        {
            star[c].SetActive(true);
        }
        starGrid.enabled = true;
        SetNormalBorder();
        if (this.item.inventoryType == InventoryType.Equipment)
        {
            EquipmentInventory eq = (EquipmentInventory)item;
            ItemInventory requireEq = MonoInstance<RevolutionInventoryController>.Instance.fusionTabController.fusionManage.requireItem.GetComponent<FusionHeaderThumb>().item;
            // An item counts as maxed when level is at least the number of level rows, e.g. 5 rows
            // and level 5 shows MAX.
            if (eq.level >= eq.equipListLevel.Count)
            {
                // A maxed item stays draggable only if it shares refId with the item in the
                // require slot; otherwise it is locked and greyed.
                if (!CheckRequire(requireEq))
                {
                    GetComponent<FusionDragDropThumb>().colliderStance = false;
                    special.text = "MAX";
                    special.color = Color.green;
                    border.color = grey;
                    itemSprite.color = grey;
                }
                else
                {
                    GetComponent<FusionDragDropThumb>().colliderStance = true;
                    special.color = Color.green;
                    special.text = "MAX";
                }
            }
            else
            {
                GetComponent<FusionDragDropThumb>().colliderStance = true;
                special.text = "LV." + eq.level;
            }
            base.gameObject.name = eq.name + "  LV " + eq.level + "  " + GetComponent<BoxCollider>().enabled;
            SetEquipedIcon(MonoInstance<RevolutionInventoryController>.Instance.CheckPlayerEquipedItem(eq));
        }
        else
        {
            SetEquipedIcon(false);
            // Every non-equipment item is cast to GarbageInventory here.
            GarbageInventory gbI = (GarbageInventory)item;
            special.text = "EXP." + gbI.exp.ToCurrency();
            GetComponent<FusionDragDropThumb>().colliderStance = true;
        }
    }

    /// <summary>
    /// True only when the require slot holds an equipment item with this cell's refId; a null or
    /// non-equipment slot gives false.
    /// </summary>
    private bool CheckRequire(ItemInventory requireEq)
    {
        if (requireEq.IsNotNull() && requireEq.inventoryType == InventoryType.Equipment)
        {
            return (this.item.refId == requireEq.refId) ? true : false;
        }
        return false;
    }

    public void Unlock()
    {
        GetComponent<FusionDragDropThumb>().colliderStance = true;
        border.color = Color.white;
        itemSprite.color = Color.white;
    }

    public void SetStance()
    {
        // Only a false stance is forwarded; a true stance leaves the drag state Draw chose.
        if (item.IsNotNull() && !item.fusionStatus.stance)
        {
            GetComponent<FusionDragDropThumb>().SetStance(item.fusionStatus.stance);
        }
    }

    public override void Clear()
    {
        itemSprite.color = Color.white;
        special.color = Color.white;
        border.color = Color.white;
        ResetSprite();
    }

    public void SetNormalBorder()
    {
        if (item.IsNotNull())
        {
            // Normal picks a panel by category and leaves other categories unchanged; Require and
            // Material use fixed achievement panels, and a Require equipment item is also
            // unlocked.
            switch (item.fusionStatus.fusionType)
            {
                case FusionStatusView.FusionType.Normal:
                    if (item.catagory == ItemInventory.Catagory.Weapon || item.catagory == ItemInventory.Catagory.Helm || item.catagory == ItemInventory.Catagory.Suite || item.catagory == ItemInventory.Catagory.Shield)
                    {
                        border.sprite2D = MonoInstance<SpriteSheetUtil>.Instance.GetSpriteByName("panel_equipment");
                    }
                    if (item.catagory == ItemInventory.Catagory.Pet)
                    {
                        border.sprite2D = MonoInstance<SpriteSheetUtil>.Instance.GetSpriteByName("panel_pet");
                    }
                    if (item.catagory == ItemInventory.Catagory.Etc)
                    {
                        border.sprite2D = MonoInstance<SpriteSheetUtil>.Instance.GetSpriteByName("panel_garbage");
                    }
                    break;
                case FusionStatusView.FusionType.Require:
                    border.sprite2D = MonoInstance<SpriteSheetUtil>.Instance.GetSpriteByName("Panal_Achieve_LV3");
                    if (item.inventoryType == InventoryType.Equipment)
                    {
                        Unlock();
                    }
                    break;
                case FusionStatusView.FusionType.Material:
                    border.sprite2D = MonoInstance<SpriteSheetUtil>.Instance.GetSpriteByName("Panal_Achieve_LV4");
                    break;
            }
        }
    }

    public void SetBorder(string borderPath)
    {
        border.sprite2D = MonoInstance<SpriteSheetUtil>.Instance.GetSpriteByName(borderPath);
    }

    public void SetBorderAlpha(float i)
    {
        border.alpha = i;
    }

    public void SetSpriteAlpha(float i)
    {
        itemSprite.alpha = i;
    }

    public void SetEquipedIcon(bool isActive)
    {
        equiped.gameObject.SetActive(isActive);
    }

    /// <summary>
    /// Also drops the item reference, so SetStance and SetNormalBorder do nothing until Draw runs
    /// again.
    /// </summary>
    public void ResetSprite()
    {
        star.ForEach(x => { x.SetActive(false); });
        itemSprite.sprite2D = null;
        item = null;
    }
}
