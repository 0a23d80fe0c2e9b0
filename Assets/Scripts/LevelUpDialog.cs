/*
 * Builds the level-up and sale confirmation dialogs from NGUI widgets. LevelUpStatRow shows one
 * before/after pair. EquipmentLevelUpDialog loads the level-up prefab under the UI root and passes
 * the equipment and level range to EquipmentLevelupPanel, which fills one row per stat and runs
 * the caller's callback when the player accepts. SellConfirmDialog lists the items to sell with
 * their total sale price; on confirm it shrinks away and calls the sell controller's server sync.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class LevelUpStatRow : MonoBehaviour
{
    public UILabel fromLabel;
    public UILabel toLabel;
    public GameObject arrow;

    public void SetStatus(int valFrom, int valTo)
    {
        this.fromLabel.text = valFrom.ToString();
        this.toLabel.text = valTo.ToString();

        // Hides the arrow and target value when there is no gain to show: 12 to 12 displays only
        // "12". Nothing here turns them back on, so a reused row keeps them hidden.
        if (valTo <= 0 || valTo == valFrom)
        {
            this.arrow.SetActive(false);
            this.toLabel.gameObject.SetActive(false);
        }
    }
}

public class SellConfirmDialog : MonoBehaviour{

    public UILabel detail;
    public UIGrid grid;
    public GameObject sellPref;
    public GameObject cancelBtn;
    public GameObject confirmBtn;
    public void Start()
    {
        // Starts at zero scale and grows to full size over 0.15 seconds.
        this.gameObject.transform.localScale = Vector3.zero;
        TweenScale.Begin(this.gameObject, 0.15f, Vector3.one);
    }

    public void Init(List<ItemInventory> sellList)
    {
        int cost = 0;
        sellList.ForEach(delegate(ItemInventory item) {
            GameObject obj = MonoSingleton<GameObjectUtil>.Instance.AddChild(this.grid.gameObject, sellPref);
            obj.GetComponent<AllItemThumb>().Init(item);
            obj.GetComponent<AllItemThumb>().HideStar();
            // The delegate captures cost, so it ends as the sum of every item's sale price; an
            // empty list shows 0 items and 0.
            cost += item.GetSalePrice();
        });
        this.grid.enabled = true;
        detail.text = string.Format(Localization.Get("dialog_inventory_sell"),sellList.Count, cost.ToCurrency());
        // During an active tutorial the cancel button gets no handler, which leaves confirm as the
        // only way out.
        if(!Main.TutorialManager.IsValidTutorialState()){
        UIEventListener.Get(cancelBtn).onClick = delegate(GameObject go) {
            TweenScale scale = TweenScale.Begin(this.gameObject, 0.15f, Vector3.zero);
            var onFinished = new EventDelegate(delegate() {
                Destroy(this.gameObject);
            });
            onFinished.oneShot = true;
            scale.AddOnFinished(onFinished);
        };
        }
        UIEventListener.Get(confirmBtn).onClick = delegate(GameObject go) {
			TweenScale scale = TweenScale.Begin(this.gameObject, 0.15f, Vector3.zero);
			var onFinished = new EventDelegate(delegate() {
                // Runs only after the shrink tween finishes; oneShot removes the delegate after it
                // fires once.
                if(Main.TutorialManager.IsValidTutorialState()){
                    Main.TutorialManager.NextSequence();
                }
               MonoInstance<RevolutionInventoryController>.Instance.sellController.ServerSyncSellItem();
               Destroy(this.gameObject);
			});
			onFinished.oneShot = true;
			scale.AddOnFinished(onFinished);
        };
    }

}

public class EquipmentLevelUpDialog
{

    public void CreaterDialog(EquipmentInventory eq, int fromLv, int toLv, Action callback)
    {
        GameObject pref = Resources.Load("Prefabs/EquipmentLevelUpDialog") as GameObject;
        GameObject tempObj = MonoSingleton<GameObjectUtil>.Instance.AddChild(MonoInstance<CameraUtil>.Instance.GetUIRoot(), pref);
        tempObj.GetComponent<EquipmentLevelupPanel>().Init(eq, fromLv, toLv, callback);
    }
}

public class EquipmentLevelupPanel : MonoBehaviour
{
    public UILabel lvLabel;
    public LevelUpStatRow hpRow;
    public LevelUpStatRow atkRow;
    public LevelUpStatRow mgRow;
    public LevelUpStatRow guarRow;
    public LevelUpStatRow healRow;
    public LevelUpStatRow coinRow;
    public LevelUpStatRow criRow;
    public LevelUpStatRow eleRow;
    public UI2DSprite equipmentSprite;
    public GameObject aceptBtn;
    public UI2DSprite element;
    public void Init(EquipmentInventory eq, int lvFrom, int lvTo, Action callback)
    {
        this.element.sprite2D = eq.GetElementSprite();
        this.equipmentSprite.sprite2D = eq.GetSprite();
        // Levels are 1-based, so level n reads index n-1. lvFrom and lvTo must lie between 1 and
        // the list count.
        EquipLevel statusFrom = eq.equipListLevel[lvFrom - 1];
        EquipLevel statusTo = eq.equipListLevel[lvTo - 1];
         // Example: with 10 levels, lvTo 9 shows "Lv. 9" and lvTo 10 shows "Lv. MAX".
         lvLabel.text = "Lv. " + ((lvTo < eq.equipListLevel.Count)? lvTo.ToString():"MAX");
        hpRow.SetStatus(statusFrom.hp, statusTo.hp);
        atkRow.SetStatus(statusFrom.atk, statusTo.atk);
        mgRow.SetStatus(statusFrom.mg, statusTo.mg);
        guarRow.SetStatus(statusFrom.guardianRate, statusTo.guardianRate);
        healRow.SetStatus(statusFrom.hpRate, statusTo.hpRate);
        coinRow.SetStatus(statusFrom.coinRate, statusTo.coinRate);
        criRow.SetStatus(statusFrom.cri, statusTo.cri);
        // The element row shows the level numbers themselves, not a stat value.
        eleRow.SetStatus(lvFrom, lvTo);

        UIEventListener.Get(this.aceptBtn).onClick = delegate(GameObject go)
        {
            // The callback runs before the panel is destroyed.
            callback();
            Destroy(this.gameObject);
        };
    }
}
