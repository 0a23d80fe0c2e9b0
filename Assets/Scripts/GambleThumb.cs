/*
 * Fills one wheel thumbnail from a bonus: Init first clears the previous content, then sets an
 * icon, amount label or star row according to the bonus type, and tints the border with the bonus
 * color. SetXMark plays the cross animation and dims the thumbnail when it ends.
 */
using UnityEngine;

public class GambleThumb : MonoBehaviour {
    public UI2DSprite border;
    public UI2DSprite icon;
    public GameObject starGrid;
    public GameObject starPref;
    public UILabel valueLabel;
    public GameObject soulIcon;
    public UILabel soulLabel;
    public GameObject xMark;
    public GameObject dim;
    public Bonus bonus;
    public void Clear()
    {
        this.soulIcon.SetActive(false);
        this.valueLabel.gameObject.SetActive(false);
        this.icon.sprite2D = null;
        this.dim.SetActive(false);
        this.xMark.GetComponent<TweenScale>().ResetToBeginning();
        this.xMark.SetActive(false);
        // Any tweener left on the border is destroyed so it does not carry over to the next bonus.
        if (border.GetComponent<UITweener>().IsNotNull())
        {
            Destroy(border.GetComponent<UITweener>());
        }
        
        // Stars from the previous Init are destroyed so SetStar does not add to them.
        MonoSingleton<GameObjectUtil>.Instance.DestroyAllChildren(starGrid);
    }

    public void SetXMark()
    {
        this.xMark.SetActive(true);
        TweenScale tw = xMark.GetComponent<TweenScale>();
        tw.enabled = true;
        // The one-shot delegate is removed after it fires, so calling SetXMark again does not
        // stack dim handlers.
        EventDelegate del = new EventDelegate(()=>
        { 
            this.dim.SetActive(true);
        });
        del.oneShot = true;
        tw.AddOnFinished(del);
    }

    public void Init(Bonus bonus)
    {
        Clear();
        this.bonus = bonus;
        // Each case casts the bonus to the subclass that matches its type; Buff uses a sprite
        // named after its buff type with a _Gamble suffix, while coin and diamond show their
        // amount as "x " followed by the value.
        switch (bonus.type)
        {
            case BonusTreasureType.Buff:
                string col = ((BonusBuff)bonus).buffType.ToString() + "_Gamble";
                icon.sprite2D = MonoInstance<SpriteSheetUtil>.Instance.GetSpriteByName(col);
                break;

            case BonusTreasureType.Coin:
                icon.sprite2D = MonoInstance<SpriteSheetUtil>.Instance.GetSpriteByName("gold_reward");
                var coin = (BonusCoin)bonus;
                this.valueLabel.gameObject.SetActive(true);
                valueLabel.text = "x " + coin.value;
                break;

            case BonusTreasureType.Diamond:
                icon.sprite2D = MonoInstance<SpriteSheetUtil>.Instance.GetSpriteByName("diamon_reward");
                var diamond = (BonusDiamond)bonus;
                this.valueLabel.gameObject.SetActive(true);
                valueLabel.text = "x " + diamond.value;
                break;

            case BonusTreasureType.Equipment:
                var equipmentBonus = (BonusEquipment)bonus;
                var result = Main.InventoryManager.modelContainer.GetEquipmentByRefID(equipmentBonus.refID);
                
                icon.sprite2D = result.GetSprite();
                SetStar(result.star);
                break;

            case BonusTreasureType.SoulStone:
                var soulStoneBonus = (BonusSoulStone)bonus;
                var guardian = Main.GuardianManager.modelContainer.GetGuardianByRefID(soulStoneBonus.refID);
                icon.sprite2D = MonoInstance<SpriteSheetUtil>.Instance.GetSpriteByName("icon_guardian_" + guardian.path.ToLower());
                SetStar((int)guardian.star);
                // The label receives the guardian's soul count while the soul icon is kept hidden.
                soulIcon.SetActive(false);
                soulLabel.text = guardian.soul.ToString();

                break;

            case BonusTreasureType.Garbage:
                var garbageBonus = (BonusGarbage)bonus;
                var _result = Main.InventoryManager.modelContainer.GetGarbageByRefID(garbageBonus.refID);
                // The garbage item is cloned before its sprite and star count are read.
                var finalResult = (GarbageInventory)_result.Clone();
                icon.sprite2D = finalResult.GetSprite();
                SetStar(finalResult.star);
                break;
        }

        border.color = bonus.color;
    }

    public void SetStar(int star)
    {
        // Adds one star prefab per point and then enables the grid so it lays them out; a count of
        // 0 or less adds none.
        for (int i = 0; i < star; i++)
        {
            MonoSingleton<GameObjectUtil>.Instance.AddChild(starGrid, starPref);
        }
        starGrid.GetComponent<UIGrid>().enabled = true;
    }
}
