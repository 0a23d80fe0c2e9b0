/*
 * Fills and manages the fusion tab's scrolling item grid. Init starts a coroutine that collects
 * cloned equipment and cloned garbage into fusionThumbList and hands it to reuseScrollView. When
 * the scroll view finishes, its callback shows the panel, stops the spinner and restores the
 * fusion manager's highlights. The remaining methods walk the grid's child thumbs to reset, find
 * or lock them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class RevolutionFusionTabController : MonoBehaviour
{
    public UIGrid gridd;
    public UIScrollView scrollView;
    public GameObject thumb;
    public GameObject upperPanel;
    public GameObject draggingHolder;
    public RevolutionFusionManager fusionManage;

    [HideInInspector]
    public List<FusionHeaderThumb> thumbList;
    [HideInInspector]
    public List<AbstractThumbData> fusionThumbList;

    public ReuseScrollView reuseScrollView;
    public UIDragScrollView dragBg;

    public MiniLoading miniLoad;

    /// <summary>
    /// Becomes true once Load has cloned its data and false in the scroll view's completion
    /// callback. InstantStopLoad acts only while it is true.
    /// </summary>
    bool isLoadingAsset;

    public void Init()
    {
        LoadAsset();
    }

    public void InstantStopLoad()
    {
        // StopAllCoroutines stops every coroutine on this behaviour, not only Load. Nothing is
        // cleared when no load is running.
        if (isLoadingAsset)
        {
            StopAllCoroutines();
            MonoSingleton<GameObjectUtil>.Instance.DestroyAllChildren(gridd.gameObject);
        }
    }

    void LoadAsset()
    {
        miniLoad.StartLoad();
        // The scroll panel stays disabled while the list is built and is re-enabled in the
        // completion callback.
        scrollView.GetComponent<UIPanel>().enabled = false;

        StartCoroutine(Load());
    }

    IEnumerator Load()
    {
        RevolutionInventoryController instance = MonoInstance<RevolutionInventoryController>.Instance;
        List<EquipmentInventory> clonedList = new List<EquipmentInventory>();
        // The equipment type comes from the equipment tab's footer conversion, so the list follows
        // the current footer selection.
        List<EquipmentInventory> playerList = Main.GameManager.player.inventories.GetEquipmentByType(instance.equipmentTabController.ConvertFooterToEquipmentType());

        foreach (var x in playerList)
        {
            clonedList.Add((EquipmentInventory)x.Clone());
        }

        fusionThumbList = new List<AbstractThumbData>();

        isLoadingAsset = true;
        // Everything up to here runs synchronously inside StartCoroutine. Building the list waits
        // one frame.
        yield return null;

        // Equipment thumbs are skipped on the Materials footer. Garbage is always appended
        // afterwards, so any equipment comes first.
        if (instance.currentFooterType != RevolutionInventoryController.FooterButtonType.Materials)
        {
            foreach (EquipmentInventory eq in clonedList)
            {
                fusionThumbList.Add(eq);
                gridd.GetComponent<UIGrid>().enabled = true;
            }
        }

        List<GarbageInventory> tempList = Main.GameManager.player.inventories.playerGarbageList;
        // Sort reorders the player's own garbage list in place before it is cloned, so the shared
        // list's order changes too.
        tempList.Sort(SortGarbageByExp);

        System.Collections.Generic.List<GarbageInventory> clonedGarbage = new System.Collections.Generic.List<GarbageInventory>();

        foreach (var x in tempList)
        {
            clonedGarbage.Add((GarbageInventory)x.Clone());
        }

        foreach (GarbageInventory gb in clonedGarbage)
        {
            fusionThumbList.Add(gb);
            gridd.GetComponent<UIGrid>().enabled = true;
        }

        reuseScrollView.Init(fusionThumbList, null, 0, delegate
        {
            scrollView.GetComponent<UIPanel>().enabled = true;
            // In the tutorial state every thumb's collider is disabled once the grid is built.
            if(Main.TutorialManager.IsValidTutorialState())
                LockAllThumb();

            miniLoad.StopLoad();
            isLoadingAsset = false;
            RevolutionFusionManager fusionManage = MonoInstance<RevolutionInventoryController>.Instance.fusionTabController.fusionManage;

            // A selection made before the reload is shown again: the required-material border is
            // redrawn in the two selection states, and the ghost is re-parented if equipment is
            // selected.
            if(fusionManage.yugoState == RevolutionFusionManager.YugoState.RequireSelected ||
                fusionManage.yugoState == RevolutionFusionManager.YugoState.GarbageSelected)
                fusionManage.SetBorderToRequireMaterial();

            if(fusionManage.selectedEquipment.IsNotNull())
                fusionManage.SetParentGhost(fusionManage.selectedItem);
        });
    }

    public void ResetAllThumbToNormalStatus()
    {
        fusionThumbList.ForEach(delegate(AbstractThumbData x)
        {
            // Each entry is cast to ItemInventory, so this relies on fusionThumbList holding only
            // item inventories, as Load builds it.
            ItemInventory y = (ItemInventory)x;
            y.fusionStatus.fusionType = FusionStatusView.FusionType.Normal;
        });
    }


    public void ResetAllThumbStance()
    {
        gridd.GetChildList().ForEach(delegate(Transform x)
        {
            FusionDragDropThumb dragDropScript = x.GetComponent<FusionDragDropThumb>();
            dragDropScript.stance = true;
        });
    }

    public static int SortGarbageByExp(GarbageInventory x, GarbageInventory y)
    {
        // The sort is by exp descending, then star descending, then refId ascending. For example,
        // x.exp 50 and y.exp 30 give 30-50 = -20, so x sorts first.
        int comppareVal = y.exp - x.exp;
        if (comppareVal == 0)
            comppareVal = y.star - x.star;
        if (comppareVal == 0)
            comppareVal = x.refId - y.refId;
        return comppareVal;
        
    }

    public void UpdateAllThumbBorder()
    {
        gridd.GetChildList().ForEach(delegate(Transform x)
        {
            FusionThumb y = x.GetComponent<FusionThumb>();

            y.SetNormalBorder();
        });
    }

    public GameObject GetGameObjectFromGridByItemRefID(InventoryType type, int refID)
    {
        var childItem = gridd.GetChildList();

        GameObject returnVal = childItem.Find(delegate(Transform x)
        {
            FusionThumb z = x.GetComponent<FusionThumb>();
            // The first child whose FusionThumb item matches both refId and inventoryType is
            // returned.
            return z.item.refId == refID && z.item.inventoryType == type;
        }).gameObject;
        
        return returnVal;
    }

    public void LockAllThumb()
    {
        gridd.GetChildList().ForEach(delegate(Transform x)
        {
            BoxCollider thumbCollider = x.GetComponent<BoxCollider>();
            // This is used after loading in the tutorial state. Nothing here turns the colliders
            // back on.
            thumbCollider.enabled = false;
        });
    }
}
