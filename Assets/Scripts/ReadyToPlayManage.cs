/*
 * Shows the pre-battle panel for one stage: its name, energy cost and stars, the enemies with the
 * player's damage percentage against each, possible drops, and the player's element levels,
 * selected skill and stats. LoadResources, run from Start, caches the grids and Star1 to Star3 and
 * wires the inventory, skill and guardian buttons, so it must run before OpenReadyToPlayWithStage.
 * Those buttons and the start button store the current stage on GameManager before changing scene.
 * CloseAndDestroyReady destroys the generated icons and hands control back to LevelManage for the
 * stage's region.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class ReadyToPlayManage : MonoBehaviour
{
    [HideInInspector]
    public GameObject monsterIconPrefab = null;
    [HideInInspector]
    public GameObject itemIconPrefab = null;
    [HideInInspector]
    public UIGrid monsterIconGrid = null;
    [HideInInspector]
    public UIGrid itemIconGrid = null;
    [HideInInspector]
    public GameObject statusDisplayPlayer = null;

    /// <summary>
    /// These buttons are not looked up by name in this class, so they have to be assigned before
    /// LoadResources wires them.
    /// </summary>
    public GameObject inventoryButton = null;
    public GameObject skillButton = null;
    public GameObject guardianButton = null;
    public GameObject startButton = null;

    /// <summary>
    /// Name used to find the boss icon slot; it is updated each time the slot is renamed.
    /// </summary>
    string bossIconName = null;
    List<GameObject> starObjects = null;
    /// <summary>
    /// Stage shown by the panel, set by OpenReadyToPlayWithStage and read by the icon, close and
    /// navigation methods.
    /// </summary>
    StageGeneral stage = null;

    void Start()
    {
        LoadResources();
    }

    public void LoadResources()
    {
        // The initial name matches the boss slot in the prefab before any rename.
        bossIconName = "MonsterIconBoss";
        monsterIconPrefab = Resources.Load("Prefabs/MonsterIcon") as GameObject;
        itemIconPrefab = Resources.Load("Prefabs/ItemIcon") as GameObject;
        monsterIconGrid = GameObjectUtil.Instance.FindChildGameObject(gameObject, "MonsterIconGrid").GetComponent<UIGrid>();
        itemIconGrid = GameObjectUtil.Instance.FindChildGameObject(gameObject, "ItemIconGrid").GetComponent<UIGrid>();

        // Stars are kept in order, so index i maps to Star(i+1) in SetActiveStars.
        starObjects = new List<GameObject>();
        for (int i = 1; i <= 3; i++)
        {
            GameObject starObject = GameObjectUtil.Instance.FindChildGameObject(gameObject, "Star" + i);
            starObjects.Add(starObject);
        }

        statusDisplayPlayer = GameObjectUtil.Instance.FindChildGameObject(gameObject, "StatusPlayerZone");

        gameObject.SetActive(false);

        // Assignment replaces any earlier click delegate, so each of these buttons runs only
        // GoEditStatus.
        UIEventListener.Get(inventoryButton).onClick = GoEditStatus;
        UIEventListener.Get(skillButton).onClick = GoEditStatus;
        UIEventListener.Get(guardianButton).onClick = GoEditStatus;
    }

    /// <summary>
    /// Records the stage for the return trip, then passes the clicked button to ChangeScene.
    /// </summary>
    public void GoEditStatus(GameObject obj)
    {
        SetNavigationForBackToReady();
        MonoInstance<WorldManage>.Instance.ChangeScene(obj);
    }

    public void OpenReadyToPlayWithStage(StageGeneral stage)
    {
        this.stage = stage;

        MonoInstance<StatusBar>.Instance.SetShowHomeButton(true);
        MonoInstance<StatusBar>.Instance.SetShowBackButton(true);
        MonoInstance<StatusBar>.Instance.SetTitleLabel(Localization.Get("world_readytoplay"));
        MonoInstance<StatusBar>.Instance.AddAndResetOnClickToBackButton(CloseAndDestroyReady);
        // Escape follows the same pattern as the stage map: it closes this panel, and while the
        // purchase panel is open it triggers the purchase back button instead.
        MonoInstance<WorldManage>.Instance.keyEscape = ReadyOnAndroidBackButton;
        MonoInstance<StatusBar>.Instance.AddAndResetOnClickToPurchaseBackButton((button) =>
        {
            MonoInstance<WorldManage>.Instance.keyEscape = ReadyOnAndroidBackButton;
        });
        MonoInstance<StatusBar>.Instance.AddOnClickToOpenPurchasePanelButton((button) =>
        {
            MonoInstance<WorldManage>.Instance.keyEscape = () =>
            {
                UIEventListener.Get(MonoInstance<StatusBar>.Instance.purchaseBackButton.gameObject).onClick(MonoInstance<StatusBar>.Instance.purchaseBackButton.gameObject);
            };
        });

        gameObject.SetActive(true);

        UILabel levelName = GameObjectUtil.Instance.FindChildGameObject(gameObject, "LevelName").GetComponent<UILabel>();
        levelName.text = this.stage.stageName;

        UILabel energyNumber = GameObjectUtil.Instance.FindChildGameObject(gameObject, "EnergyNumber").GetComponent<UILabel>();
        energyNumber.text = StageVisitorFactory.CreateStageCalculate(stage).GetCalculateEnergy().ToString();

        SetActiveStars(starObjects, stage.star);

        SetMonsterListIcon();
        SetItemListIcon();
        SetStatusAndDisplayPlayer();
    }

    /// <summary>
    /// Shows star n when n is at most the count: 2 shows Star1 and Star2 and hides Star3, 0 hides
    /// all, and any count above the list size shows all.
    /// </summary>
    public void SetActiveStars(List<GameObject> starObjects, int starCountToActive)
    {
        for (int i = 0; i < starObjects.Count; i++)
        {
            GameObject starObject = starObjects[i];
            int starNumber = i + 1;
            starObject.SetActive(starNumber <= starCountToActive);
        }
    }

    /// <summary>
    /// Escape always closes this panel, unlike the stage map's handler, which checks for a loaded
    /// comic.
    /// </summary>
    public void ReadyOnAndroidBackButton()
    {
        CloseAndDestroyReady(null);
    }

    /// <summary>
    /// Bosses fill the fixed boss slot on the panel; every other enemy gets a new icon in the grid.
    /// </summary>
    public void SetMonsterListIcon()
    {
        foreach (Enemy enemy in stage.enemyList)
        {
            UI2DSprite monsterIcon = null;
            UI2DSprite elementIcon = null;
            UILabel elementLabel = null;

            if (enemy.type == EnemyType.Boss)
            {
                monsterIcon = GameObjectUtil.Instance.FindChildGameObject(gameObject, bossIconName).GetComponent<UI2DSprite>();
                // The slot is renamed to enemy.path further down, so storing the path here lets
                // the next open find the same slot again.
                bossIconName = enemy.path;

                UILabel bossName = GameObjectUtil.Instance.FindChildGameObject(gameObject, "BossName").GetComponent<UILabel>();
                bossName.text = Localization.Get("prepare_text_boss") + " : " + enemy.name;

                elementIcon = GameObjectUtil.Instance.FindChildGameObject(monsterIcon.gameObject, "MonsterElement").GetComponent<UI2DSprite>();
                // The boss's percent label sits on the panel itself, not under the icon.
                elementLabel = GameObjectUtil.Instance.FindChildGameObject(gameObject, "ElementPercent").GetComponent<UILabel>();
            }
            else
            {
                GameObject monsterIconObject = GameObjectUtil.Instance.AddChild(monsterIconGrid.gameObject, monsterIconPrefab);
                monsterIcon = monsterIconObject.GetComponent<UI2DSprite>();
                monsterIconObject.name = enemy.name;

                elementIcon = GameObjectUtil.Instance.FindChildGameObject(monsterIconObject, "MonsterElement").GetComponent<UI2DSprite>();
                elementLabel = GameObjectUtil.Instance.FindChildGameObject(monsterIconObject, "ElementPercent").GetComponent<UILabel>();
            }

            monsterIcon.sprite2D = SpriteSheetUtil.Instance.GetSpriteByName("icon_monster_" + enemy.path.ToLower());
            monsterIcon.name = enemy.path;

            elementIcon.sprite2D = SpriteSheetUtil.Instance.GetSpriteByName(enemy.element + "_EL");

            // Damage percent against this enemy on a base of 100, rounded to the nearest integer;
            // 87.6 becomes 88.
            int elementPerCent = Mathf.RoundToInt(Main.ElementManager.modelContainer.GetPlayerAttackDamagePercent(Main.GameManager.player, enemy, null, 100));

            UnityEngine.Debug.Log("SetMonsterListIcon elementPerCent :: " + elementPerCent);

            elementLabel.text = elementPerCent + "%";
            // Below 100 is red, above 100 is green and exactly 100 is white, so 88 shows as a red
            // 88%.
            if (elementPerCent < 100)
            {
                elementLabel.color = Color.red;
            }
            else if (elementPerCent > 100)
            {
                elementLabel.color = Color.green;
            }
            else
            {
                elementLabel.color = Color.white;
            }
        }
        // Lays out the newly added grid icons.
        monsterIconGrid.Reposition();
    }

    /// <summary>
    /// Collects bonus treasure from bosses and mini-bosses only, keeping the garbage, equipment and
    /// soul stone types and dropping repeats. It then appends every stage reward drop without
    /// removing duplicates. Bonus items are passed true to SetItem and reward drops false.
    /// </summary>
    public void SetItemListIcon()
    {
        List<ItemInventory> itemTreasureList = new List<ItemInventory>();
        itemTreasureList.Clear();

        stage.enemyList.ForEach(e =>
        {
            if (e.type == EnemyType.Boss || e.type == EnemyType.MiniBoss)
            {
                e.bonusTreasureList.ForEach(bonus =>
                {
                    switch (bonus.type)
                    {
                        case BonusTreasureType.Garbage:
                        case BonusTreasureType.Equipment:
                        case BonusTreasureType.SoulStone:
                            ItemInventory itemInventory = Main.InventoryManager.modelContainer.GetItemByBonusTeasure(bonus);
                            AddBonusTreasureItem(itemTreasureList, itemInventory);
                            break;
                    }
                });
            }
        });

        itemTreasureList.ForEach(item =>
        {
            ItemIconThumbButton itemButton = GameObjectUtil.Instance.AddChild(itemIconGrid.gameObject, itemIconPrefab).GetComponent<ItemIconThumbButton>();
            itemButton.SetItem(item, true);
        });

        stage.stageRewardDropList.ForEach(stageRewardDrop =>
        {
            ItemInventory itemInventory = Main.InventoryManager.modelContainer.GetItemByReward(stageRewardDrop.reward);
            ItemIconThumbButton itemButton = GameObjectUtil.Instance.AddChild(itemIconGrid.gameObject, itemIconPrefab).GetComponent<ItemIconThumbButton>();
            itemButton.SetItem(itemInventory, false);
        });

        itemIconGrid.Reposition();
    }

    /// <summary>
    /// Adds the item unless the list already holds one with the same inventory type and refId; an
    /// empty list always takes it.
    /// </summary>
    public void AddBonusTreasureItem(List<ItemInventory> itemList, ItemInventory itemInventory)
    {
        if (itemList.Count > 0)
        {
            foreach (ItemInventory item in itemList)
            {
                if (item.inventoryType == itemInventory.inventoryType && item.refId == itemInventory.refId)
                {
                    return;
                }
            }
            itemList.Add(itemInventory);
        }
        else
        {
            itemList.Add(itemInventory);
        }
    }

    /// <summary>
    /// Icon lists are gathered first and destroyed afterwards, so the loops do not walk a child
    /// list that is being emptied. The boss slot is not in a grid, so it is kept and reused.
    /// Closing reopens the stage map for the stage's region.
    /// </summary>
    public void CloseAndDestroyReady(GameObject button)
    {
        MonoInstance<StatusBar>.Instance.SetShowHomeButton(false);

        ArrayList itemIconList = GameObjectUtil.Instance.GetChildren(itemIconGrid.gameObject);
        foreach (GameObject itemIcon in itemIconList)
        {
            Destroy(itemIcon);
        }

        ArrayList monsterIconList = GameObjectUtil.Instance.GetChildren(monsterIconGrid.gameObject);
        foreach (GameObject monsterIcon in monsterIconList)
        {
            Destroy(monsterIcon);
        }

        gameObject.SetActive(false);

        // The region is looked up again from the stage's regionName because this panel keeps only
        // the stage.
        RegionGeneral region = Main.StageManager.modelContainer.GetRegion(stage.regionName);
        UnityEngine.Debug.Log("ReadyToPlayManage.CloseAndDestroyReady region :: " + region.regionName);

        MonoInstance<WorldManage>.Instance.levelManage.OpenLevelWithRegion(region);
    }

    /// <summary>
    /// These flags are stored on GameManager so the panel can be reopened with the same stage after
    /// a scene change.
    /// </summary>
    public void SetNavigationForBackToReady()
    {
        Main.GameManager.isOpenReadyForPlayPanel = true;
        Main.GameManager.stageForReady = stage;
    }

    /// <summary>
    /// Each display is found by child name under the status zone, and the player's equipment view
    /// is initialized last.
    /// </summary>
    public void SetStatusAndDisplayPlayer()
    {
        GameObject element = null;

        element = GameObjectUtil.Instance.FindChildGameObject(statusDisplayPlayer, "WaterElement");
        SetPlayerElementDisplay(element, ElementType.Water);

        element = GameObjectUtil.Instance.FindChildGameObject(statusDisplayPlayer, "ElectricElement");
        SetPlayerElementDisplay(element, ElementType.Electric);

        element = GameObjectUtil.Instance.FindChildGameObject(statusDisplayPlayer, "GroundElement");
        SetPlayerElementDisplay(element, ElementType.Ground);

        element = GameObjectUtil.Instance.FindChildGameObject(statusDisplayPlayer, "FireElement");
        SetPlayerElementDisplay(element, ElementType.Fire);

        element = GameObjectUtil.Instance.FindChildGameObject(statusDisplayPlayer, "SkillBar");
        SetPlayerSkillDisplay(element);

        element = GameObjectUtil.Instance.FindChildGameObject(statusDisplayPlayer, "StatusLine");
        SetPlayerStatusDisplay(element);

        UserEquipment userEquipment = GameObjectUtil.Instance.FindChildGameObject(statusDisplayPlayer, "DisplayPlayerContainer").GetComponent<UserEquipment>();
        userEquipment.Init(Main.GameManager.player);
    }

    public void SetPlayerElementDisplay(GameObject element, ElementType type)
    {
        UILabel label = GameObjectUtil.Instance.FindChildGameObject(element, "ElementLevelLabel").GetComponent<UILabel>();
        label.text = Main.ElementManager.modelContainer.GetPlayerElementLevel(Main.GameManager.player, type).ToString();
    }

    /// <summary>
    /// The level label reads LV. followed by the level, for example LV.3.
    /// </summary>
    public void SetPlayerSkillDisplay(GameObject skillBar)
    {
        UI2DSprite skillIcon = GameObjectUtil.Instance.FindChildGameObject(skillBar, "SkillIcon").GetComponent<UI2DSprite>();
        skillIcon.sprite2D = SpriteSheetUtil.Instance.GetSpriteByName(Main.GameManager.player.playerSkillModel.playerSelectedSkill.iconPath);

        UILabel skillLevel = GameObjectUtil.Instance.FindChildGameObject(skillBar, "SkillLevel").GetComponent<UILabel>();
        skillLevel.text = "LV." + Main.GameManager.player.playerSkillModel.playerSelectedSkill.level;

        skillLevel = GameObjectUtil.Instance.FindChildGameObject(skillBar, "SkillName").GetComponent<UILabel>();
        skillLevel.text = Main.GameManager.player.playerSkillModel.playerSelectedSkill.name;
    }

    /// <summary>
    /// Each stat entry shows its value in its OldLevelLabel, and null is passed to every getter;
    /// critical gets a percent sign appended.
    /// </summary>
    public void SetPlayerStatusDisplay(GameObject statusBar)
    {
        PlayerStatusCalculation calulation = Main.GameManager.playerStatusCalculation;

        GameObject status;
        UILabel label;

        status = GameObjectUtil.Instance.FindChildGameObject(statusBar, "HP");
        label = GameObjectUtil.Instance.FindChildGameObject(status, "OldLevelLabel").GetComponent<UILabel>();
        label.text = calulation.GetMaxHP(null).ToString();

        status = GameObjectUtil.Instance.FindChildGameObject(statusBar, "AtkIcon");
        label = GameObjectUtil.Instance.FindChildGameObject(status, "OldLevelLabel").GetComponent<UILabel>();
        label.text = calulation.GetAttack(null).ToString();

        status = GameObjectUtil.Instance.FindChildGameObject(statusBar, "ManaIcon");
        label = GameObjectUtil.Instance.FindChildGameObject(status, "OldLevelLabel").GetComponent<UILabel>();
        label.text = calulation.GetMgRate(null).ToString();

        status = GameObjectUtil.Instance.FindChildGameObject(statusBar, "HealIcon");
        label = GameObjectUtil.Instance.FindChildGameObject(status, "OldLevelLabel").GetComponent<UILabel>();
        label.text = calulation.GetGuardianRate(null).ToString();

        label.text = calulation.GetHpRate(null).ToString();

        status = GameObjectUtil.Instance.FindChildGameObject(statusBar, "CoinIcon");
        label = GameObjectUtil.Instance.FindChildGameObject(status, "OldLevelLabel").GetComponent<UILabel>();
        label.text = calulation.GetCoinRate(null).ToString();

        status = GameObjectUtil.Instance.FindChildGameObject(statusBar, "Critical");
        label = GameObjectUtil.Instance.FindChildGameObject(status, "OldLevelLabel").GetComponent<UILabel>();
        label.text = calulation.GetCritical(null).ToString() + "%";

        status = GameObjectUtil.Instance.FindChildGameObject(statusBar, "GuardianIcon");
        label = GameObjectUtil.Instance.FindChildGameObject(status, "OldLevelLabel").GetComponent<UILabel>();
        label.text = calulation.GetGuardianRate(null).ToString();
    }
}
