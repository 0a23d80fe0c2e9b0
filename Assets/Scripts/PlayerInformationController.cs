/*
 * Fills the player information panel with base stats and element levels from the player's status
 * calculation, the level and exp progress, and a column of signed differences. CheckDifferent and
 * CheckSetDifferent compare candidate equipment with whatever is equipped in the same slot through
 * GetDifferentStatus, then show the result through SetDifferentLabel. Gains show in green and
 * losses in red. Awake shows placeholders until Init runs, and Init also clears differences left
 * from an earlier comparison.
 */
using UnityEngine;
using System.Collections.Generic;
using RSG;

public class PlayerInformationController : MonoBehaviour
{
    [SerializeField]
    private UILabel playerName;
    [SerializeField]
    private UILabel playerLv;
    [SerializeField]
    private UILabel playerExpToNextLevel;
    [SerializeField]
    private UILabel playerHp;
    [SerializeField]
    private UILabel playerAtk;
    [SerializeField]
    private UILabel playerMg;
    [SerializeField]
    private UILabel playerGuar;
    [SerializeField]
    private UILabel playerHeal;
    [SerializeField]
    private UILabel playerCoin;
    [SerializeField]
    private UILabel playerCri;
    [SerializeField]
    private UILabel playerFire;
    [SerializeField]
    private UILabel playerElec;
    [SerializeField]
    private UILabel playerWater;
    [SerializeField]
    private UILabel playerGround;

    [SerializeField]
    private UILabel diffHp;
    [SerializeField]
    private UILabel diffAtk;
    [SerializeField]
    private UILabel diffMg;
    [SerializeField]
    private UILabel diffGuar;
    [SerializeField]
    private UILabel diffHeal;
    [SerializeField]
    private UILabel diffCoin;
    [SerializeField]
    private UILabel diffCri;
    [SerializeField]
    private UILabel diffFire;
    [SerializeField]
    private UILabel diffElec;
    [SerializeField]
    private UILabel diffWater;
    [SerializeField]
    private UILabel diffGround;

    [SerializeField]
    private UISlider expSlider;

    [SerializeField]
    private UILabel nextLevel;


    public DisplayCharacterContainer displayContainer;

    /// <summary>
    /// Placeholders shown until Init runs: stats are blank, the level shows "-" and elements show
    /// "LV.-".
    /// </summary>
    private void Awake()
    {
        playerName.text = string.Empty;
        playerLv.text = "-";
        playerExpToNextLevel.text = string.Empty;
        playerHp.text = string.Empty;
        playerAtk.text = string.Empty;
        playerMg.text = string.Empty;
        playerGuar.text = string.Empty;
        playerHeal.text = string.Empty;
        playerCoin.text = string.Empty;
        playerCri.text = string.Empty;
        diffHp.text = string.Empty;
        diffAtk.text = string.Empty;
        diffMg.text = string.Empty;
        diffGuar.text = string.Empty;
        diffHeal.text = string.Empty;
        diffCoin.text = string.Empty;
        diffCri.text = string.Empty;
        playerFire.text = "LV."+ "-";
        playerElec.text = "LV."+ "-";
        playerWater.text = "LV."+ "-";
        playerGround.text = "LV."+ "-";
        diffFire.text = string.Empty;
        diffElec.text = string.Empty;
        diffWater.text = string.Empty;
        diffGround.text = string.Empty;
    }

    public void Init()
    {
        var status = Main.GameManager.playerStatusCalculation;
        // Clears the differences first so a comparison from an earlier call does not stay beside
        // the refreshed totals.
        ClearDifferent();
        playerName.text = Main.GameManager.player.name;
        playerHp.text = status.GetMaxHP().ToCurrency();
        playerAtk.text = status.GetAttack().ToCurrency();
        playerMg.text = status.GetMgRate().ToCurrency();
        playerGuar.text = status.GetGuardianRate().ToCurrency();
        playerHeal.text = status.GetHpRate().ToCurrency();
        playerCoin.text = status.GetCoinRate().ToCurrency();
        playerCri.text = status.GetCritical().ToCurrency();
        playerFire.text = "LV."+ GetPlayerElementValue(ElementType.Fire);
        playerElec.text = "LV."+ GetPlayerElementValue(ElementType.Electric);
        playerWater.text = "LV."+ GetPlayerElementValue(ElementType.Water);
        playerGround.text = "LV."+ GetPlayerElementValue(ElementType.Ground);
        playerLv.text = "LV." + Main.GameManager.player.level.ToString();
        // Fraction of the current level's exp bar. For example, exp 250 of maxExp 1000 gives 0.25,
        // and NEXT shows 750.
        expSlider.value = Main.GameManager.player.exp / (float)Main.GameManager.player.baseLevelStatus.maxExp;
        nextLevel.text = "NEXT     " + (Main.GameManager.player.baseLevelStatus.maxExp - Main.GameManager.player.exp).ToCurrency();
    }

    private string GetPlayerElementValue(ElementType element)
    {
        var player = Main.GameManager.player;
        // The element manager supplies the level for this player and element; it is formatted with
        // ToCurrency.
        return Main.ElementManager.modelContainer.GetPlayerElementValue(player,element).ToCurrency();
    }


    /// <summary>
    /// Compares one candidate piece with the piece currently equipped in its slot.
    /// </summary>
    public void CheckDifferent(EquipmentInventory equipment)
    {
        var status = GetDifferentStatus(equipment);
        SetDifferentLabel(status);
    }

    /// <summary>
    /// All eleven stats go through SetStringToShow, so zero entries become blank.
    /// </summary>
    public void SetDifferentLabel(EquipmentStatus status)
    {
        SetStringToShow(diffHp, status.hp);
        SetStringToShow(diffAtk, status.atk);
        SetStringToShow(diffMg, status.mg);
        SetStringToShow(diffGuar, status.guar);
        SetStringToShow(diffHeal, status.heal);
        SetStringToShow(diffCoin, status.coin);
        SetStringToShow(diffCri, status.cri);
        SetStringToShow(diffFire, status.fire);
        SetStringToShow(diffElec, status.elec);
        SetStringToShow(diffWater, status.water);
        SetStringToShow(diffGround, status.ground);
    }

    private void SetStringToShow(UILabel target, int value)
    {
        // Zero blanks the label and leaves its color as it was. A positive value is green with an
        // added "+". A negative value is red, shown as ToCurrency formats it with no sign added
        // here.
        if (value == 0)
        {
            target.text = string.Empty;
        } else if (value > 0)
        {
            target.color = Color.green;
            target.text = "+" + value.ToCurrency();
        } else
        {
            target.color = Color.red;
            target.text = value.ToCurrency();
        }
    }

    public void CheckSetDifferent(List<EquipmentInventory> set)
    {
        var statusList = new List<EquipmentStatus>();
        // Each piece is compared with its own slot, then all differences are added: helm atk +10
        // and weapon atk -3 give +7. Two pieces for the same slot are both compared with that one
        // equipped item, and both are counted.
        EquipmentStatus sumStatus = new EquipmentStatus();
        foreach (var equipment in set)
        {
            statusList.Add(GetDifferentStatus(equipment));
        }
        statusList.ForEach(delegate(EquipmentStatus x) 
            {
                sumStatus.hp += x.hp;
                sumStatus.atk += x.atk;
                sumStatus.mg += x.mg;
                sumStatus.guar += x.guar;
                sumStatus.heal += x.heal;
                sumStatus.coin += x.coin;
                sumStatus.cri += x.cri;
                sumStatus.fire += x.fire;
                sumStatus.elec += x.elec;
                sumStatus.water += x.water;
                sumStatus.ground += x.ground;
            }
        );
        SetDifferentLabel(sumStatus);
    }

    public EquipmentStatus GetDifferentStatus(EquipmentInventory equipment)
    {
        // Starts as a fresh instance. For the four slot types it is replaced by the player's
        // equipped piece in that slot; any other type keeps the fresh instance.
        EquipmentInventory oldOne = new EquipmentInventory();
        EquipmentStatus status = new EquipmentStatus();

        switch (equipment.equipmentType)
        {
            case EquipmentType.Helm:
                oldOne = Main.GameManager.player.helm;
                break;
            case EquipmentType.Shield:
                oldOne = Main.GameManager.player.shield;
                break;
            case EquipmentType.Suite:
                oldOne = Main.GameManager.player.suite;
                break;
            case EquipmentType.Weapon:
                oldOne = Main.GameManager.player.weapon;
                break;
        }

        // Each stat is new minus old, using the equipped-level values: atk 40 replacing 25 gives
        // +15.
        status.atk = equipment.equipedLevel.atk - oldOne.equipedLevel.atk;
        status.hp = equipment.equipedLevel.hp - oldOne.equipedLevel.hp;
        status.mg = equipment.equipedLevel.mg - oldOne.equipedLevel.mg;
        status.guar = equipment.equipedLevel.guardianRate - oldOne.equipedLevel.guardianRate;
        status.heal = equipment.equipedLevel.hpRate - oldOne.equipedLevel.hpRate;
        status.coin = equipment.equipedLevel.coinRate - oldOne.equipedLevel.coinRate;
        status.cri = equipment.equipedLevel.cri - oldOne.equipedLevel.cri;

        // An element level counts only under the item's own element, and a None item adds nothing.
        // An old item of None matches no element, so it subtracts nothing. Example: Fire level 5
        // replacing Water level 3 gives fire +5, water -3 and 0 for the rest.
        int level = equipment.elementType == ElementType.None? 0: equipment.level;
        int oldLevel = oldOne.level;
        status.fire = (equipment.elementType == ElementType.Fire ? level : 0) - (oldOne.elementType == ElementType.Fire ? oldLevel : 0);
        status.elec = (equipment.elementType == ElementType.Electric ? level : 0) - (oldOne.elementType == ElementType.Electric ? oldLevel : 0);
        status.water = (equipment.elementType == ElementType.Water ? level : 0) - (oldOne.elementType == ElementType.Water ? oldLevel : 0);
        status.ground = (equipment.elementType == ElementType.Ground ? level : 0) - (oldOne.elementType == ElementType.Ground ? oldLevel : 0);

        return status;
    }

    /// <summary>
    /// Blanks all eleven difference labels; their colors stay as the last comparison set them.
    /// </summary>
    public void ClearDifferent()
    {
        diffHp.text = string.Empty;
        diffAtk.text = string.Empty;
        diffMg.text = string.Empty;
        diffGuar.text = string.Empty;
        diffHeal.text = string.Empty;
        diffCoin.text = string.Empty;
        diffCri.text = string.Empty;
        diffFire.text = string.Empty;
        diffElec.text = string.Empty;
        diffWater.text = string.Empty;
        diffGround.text = string.Empty;
    }
}
