/*
 * Builds the stage-selection map for one region, or plays that region's comic, inside one panel
 * that switches between a stage container and a comic container. LoadResources, run from Start,
 * loads the button and comic prefabs, caches child widgets by name and hides the panel.
 * OpenLevelWithRegion rewires the status bar and the escape handler, then LoadStageLevel creates
 * one LevelButton per stage. For each button, SetPosition places it beside its prerequisite
 * stage's button and decides whether it is playable. The stored region is shared by all of these
 * steps, and generated buttons stay in the grid until CloseForReady or CloseAndDestroyLevel
 * destroys them.
 */
using UnityEngine;
using System;

public class LevelManage : MonoBehaviour
{
    public GameObject levelButtonPrefab = null;
    public GameObject comicPrefab = null;
    public GameObject stageContainer = null;
    public GameObject comicContainer = null;
	public UIWidget levelGrid = null;
	public UIScrollBar scrollBar = null;
	public UIScrollView scrollView = null;
	public UI2DSprite stageIcon = null;
	public UILabel stageName = null;
	public UILabel stageStar = null;
    /// <summary>
    /// Set once the comic object has been instantiated and cleared only when PlayComic reports
    /// failure; while it is set, the Android back handler does nothing.
    /// </summary>
    public bool isComicLoaded = false;

    /// <summary>
    /// Comic instance created under comicContainer on the first OpenComicWithRegion call and reused
    /// afterwards.
    /// </summary>
    ComicLWF comic = null;
    /// <summary>
    /// Region currently shown; LoadStageLevel and SetPosition read it, so one of the Open methods
    /// has to set it before any buttons are built.
    /// </summary>
    RegionGeneral region = null;

	void Start ()
	{
        LoadResources();
	}

    /// <summary>
    /// Every lookup below is by child name, so renaming these objects in the hierarchy breaks the
    /// panel; hiding the panel at the end keeps it invisible until an Open method activates it.
    /// </summary>
    public void LoadResources()
    {
        levelButtonPrefab = Resources.Load<GameObject>("Prefabs/LevelButton");
        comicPrefab = Resources.Load<GameObject>("Prefabs/ComicLWF");

        stageContainer = GameObjectUtil.Instance.FindChildGameObject(gameObject, "StageContainer");
        comicContainer = GameObjectUtil.Instance.FindChildGameObject(gameObject, "ComicContainer");
        levelGrid = GameObjectUtil.Instance.FindChildGameObject(gameObject, "StageGrid").GetComponent<UIWidget>();
        scrollBar = GameObjectUtil.Instance.FindChildGameObject(gameObject, "ChooseLeveScrollBar").GetComponent<UIScrollBar>();
        scrollView = GameObjectUtil.Instance.FindChildGameObject(gameObject, "ChooseLevelPanel").GetComponent<UIScrollView>();
        stageIcon = GameObjectUtil.Instance.FindChildGameObject(gameObject, "StageIcon").GetComponent<UI2DSprite>();
        stageName = GameObjectUtil.Instance.FindChildGameObject(gameObject, "LevelName").GetComponent<UILabel>();
        stageStar = GameObjectUtil.Instance.FindChildGameObject(gameObject, "StageStarCount").GetComponent<UILabel>();

        gameObject.SetActive(false);
    }

    public void OpenLevelWithRegion(RegionGeneral region)
    {
        gameObject.SetActive(true);

        UnityEngine.Debug.Log("OpenLevelWithRegion region :: " + region.regionName);

        this.region = region;

        // The status bar back button closes the map and returns to the world, and Android escape
        // goes through LevelOnAndroidBackButton.
        MonoInstance<StatusBar>.Instance.SetShowBackButton(true);
        MonoInstance<StatusBar>.Instance.SetTitleLabel(Localization.Get("sel_stage_header"));
        MonoInstance<StatusBar>.Instance.AddAndResetOnClickToBackButton(CloseAndDestroyLevel);
        MonoInstance<WorldManage>.Instance.keyEscape = LevelOnAndroidBackButton;

        // Closing the purchase panel hands escape back to this map's handler.
        MonoInstance<StatusBar>.Instance.AddAndResetOnClickToPurchaseBackButton((button) =>
                                                                                {
            MonoInstance<WorldManage>.Instance.keyEscape = LevelOnAndroidBackButton;
        });
        // Opening the purchase panel points escape at the purchase back button's click delegate,
        // so escape closes that panel instead of the map.
        MonoInstance<StatusBar>.Instance.AddOnClickToOpenPurchasePanelButton((button) =>
                                                                             {
            MonoInstance<WorldManage>.Instance.keyEscape = () =>
            {
                GameObject backButton = MonoInstance<StatusBar>.Instance.purchaseBackButton.gameObject;
                UIEventListener.Get(backButton).onClick(backButton);
            };
        });

        stageContainer.SetActive(true);
        comicContainer.SetActive(false);

        // LoadStageLevel only adds buttons; the grid is emptied by the close methods, so each open
        // is expected to follow a close.
        LoadStageLevel();
    }

    public void OpenComicWithRegion(RegionGeneral region)
    {
        gameObject.SetActive(true);

        stageContainer.SetActive(false);
        comicContainer.SetActive(true);

        this.region = region;

        // The comic is instantiated only on the first call and left inactive here; later calls
        // reuse the same object.
        if (!isComicLoaded)
        {
            isComicLoaded = true;
            comic = GameObjectUtil.Instance.AddChild(comicContainer, comicPrefab).GetComponent<ComicLWF>();
            comic.gameObject.SetActive(false);
        }

        if (comic.isAlive && this.region.IsNotNull() && isComicLoaded)
        {
            // If PlayComic reports failure, the flag is cleared and the same region falls back to
            // the stage map, which also lets the Android back handler close the panel again.
            if (!comic.PlayComic(this.region))
            {
                isComicLoaded = false;
                OpenLevelWithRegion(region);
            }
        }
    }

	/// <summary>
	/// Fills the header and grid for the stored region; for each stage it prefers the player's
	/// saved entry with the same id, which carries progress such as stars, over the template stage.
	/// </summary>
	public void LoadStageLevel()
	{   
		stageName.text = region.name.ToUpper();
		stageIcon.sprite2D = SpriteSheetUtil.Instance.GetSpriteByName("icon_stage_" + region.regionName.ToString());
		int stageCountStar = Main.GameManager.player.stages.GetStageCountStar(region.regionName);
		// Order matters: SetPosition places a stage next to its prerequisite's button, which it
		// looks up in the grid, so a prerequisite has to come earlier in stageGeneralList than the
		// stages that depend on it.
		region.stageGeneralList.ForEach(stageGeneral =>
		                                {
			if(Main.GameManager.player.stages.IsContainsKey(stageGeneral.id))
			{
				SetGeneralStage(Main.GameManager.player.stages.stageDictionary[stageGeneral.id]);
			}
			else
			{
				SetGeneralStage(stageGeneral);
			}
		});

		// Each stage can give at most three stars; with 8 stages and 13 stars earned the label
		// reads 13/24.
		stageStar.text = stageCountStar.ToString() + "/" + (region.stageGeneralList.Count * 3).ToString();

		// Bounds are recomputed after the new buttons exist, and the grid widget is resized to
		// cover them so the scroll view spans the whole map.
		scrollView.InvalidateBounds();
		levelGrid.width = (int)scrollView.bounds.size.x;
		levelGrid.height = (int)scrollView.bounds.size.y;

		// The scroll position resets to the start every time the map opens.
		scrollBar.value = 0;
		scrollView.UpdatePosition();

		// With five or fewer stages the scroll bar is switched off.
		scrollBar.enabled = (region.stageGeneralList.Count > 5);
	}

    /// <summary>
    /// Linear scan of the grid's children that returns the first button whose stage has the given
    /// level, or null; children without a LevelButton are skipped.
    /// </summary>
    public LevelButton GetLevelButtonByLevel(int level)
    {
        for (int i = 0; i < levelGrid.transform.childCount; i++)
        {
			LevelButton levelButton = levelGrid.transform.GetChild(i).GetComponent<LevelButton>();
			if (levelButton.IsNotNull() && levelButton.stageHolding.level == level)
			{
                return levelButton;
            }
        }
        return null;
    }

    /// <summary>
    /// Escape closes the map only when no comic is loaded; null is passed because
    /// CloseAndDestroyLevel does not use its argument.
    /// </summary>
    public void LevelOnAndroidBackButton()
    {
        if(!isComicLoaded)
            CloseAndDestroyLevel(null);
    }

    /// <summary>
    /// Instantiates and configures one button for a stage; SetPosition has to run before the status
    /// and star steps because it returns whether the stage is unlocked.
    /// </summary>
    public void SetGeneralStage(StageGeneral stage)
    {
        GameObject levelButton = GameObjectUtil.Instance.AddChild(levelGrid.gameObject, levelButtonPrefab);
        // The button is named after the stage id, and SetPosition finds prerequisite buttons by
        // child name.
        levelButton.name = stage.id.ToString();

        LevelButton levelButtonComponent = levelButton.GetComponent<LevelButton>();
        levelButtonComponent.stageHolding = stage;

        UILabel energieNumber = GameObjectUtil.Instance.FindChildGameObject(levelButton, "EnergyNumber").GetComponent<UILabel>();
        // Energy cost comes from the calculator built by StageVisitorFactory, the same call the
        // ready panel uses.
        energieNumber.text = StageVisitorFactory.CreateStageCalculate(stage).GetCalculateEnergy().ToString();

        UI2DSprite monsterIcon= GameObjectUtil.Instance.FindChildGameObject(levelButton, "MonsterIcon").GetComponent<UI2DSprite>();
        // monsterIcon still holds the prefab's sprite at this point, so the prefab sprite's size,
        // not the boss icon's, sets the spacing.
        bool isReadyToplay = SetPosition(levelButtonComponent, monsterIcon);

        SetLevelStageStatus(stage, levelButton, monsterIcon, isReadyToplay);
        SetLevelStageSubtype(stage, levelButton);
        SetLevelStageStar(stage, levelButton, isReadyToplay);
    }

    /// <summary>
    /// Locked stages show a placeholder sprite, hide the status icon and energy box, and lose both
    /// their collider and their button state, so they cannot be clicked.
    /// </summary>
    private void SetLevelStageStatus(StageGeneral stage, GameObject levelButton, UI2DSprite monsterIcon, bool isReadyToplay)
    {
        UI2DSprite statusIcon = GameObjectUtil.Instance.FindChildGameObject(levelButton, "StatusIcon").GetComponent<UI2DSprite>();

        if (!isReadyToplay)
        {
            monsterIcon.sprite2D = SpriteSheetUtil.Instance.GetSpriteByName("panel_equipment");
            statusIcon.gameObject.SetActive(false);
            GameObjectUtil.Instance.FindChildGameObject(levelButton, "EnergyBox").SetActive(false);
            levelButton.GetComponent<BoxCollider>().enabled = false;
            levelButton.GetComponent<UIButton>().SetState(UIButtonColor.State.Disabled, true);
        }
        else
        {
            monsterIcon.sprite2D = SpriteSheetUtil.Instance.GetSpriteByName("icon_monster_" + stage.GetBoss().path.ToLower());
            // A stage with at least one star shows the clear badge; zero stars shows the new
            // badge.
            string spriteName = stage.star > 0 ? "font_clear" : "font_new";
            statusIcon.sprite2D = SpriteSheetUtil.Instance.GetSpriteByName(spriteName);
        }
    }

    /// <summary>
    /// Default stages hide the subtype badge; any type not listed keeps the prefab's sprite.
    /// </summary>
    private void SetLevelStageSubtype(StageGeneral stage, GameObject levelButton)
    {
        UI2DSprite stageType = GameObjectUtil.Instance.FindChildGameObject(levelButton, "StageType").GetComponent<UI2DSprite>();
        switch (stage.stageGeneralType)
        {
            case StageGeneral.StageGeneralType.Default:
                stageType.gameObject.SetActive(false);
                break;
            case StageGeneral.StageGeneralType.Bonus:
                stageType.sprite2D = SpriteSheetUtil.Instance.GetSpriteByName("panel_stage_extra");
                break;
            case StageGeneral.StageGeneralType.Last:
                stageType.sprite2D = SpriteSheetUtil.Instance.GetSpriteByName("panel_stage_final");
                break;
        }
    }

    /// <summary>
    /// Fills Star1 through StarN with the earned-star sprite, N being stage.star; for 2 stars,
    /// Star1 and Star2 change and Star3 keeps the prefab's sprite, so the container needs a child
    /// for each earned star.
    /// </summary>
    private void SetLevelStageStar(StageGeneral stage, GameObject levelButton, bool isReadyToplay)
    {
        GameObject starContainer = GameObjectUtil.Instance.FindChildGameObject(levelButton, "StarContainer");
        if (!isReadyToplay)
        {
            starContainer.SetActive(false);
        }
        else
        {
            for (int i = 1; i <= stage.star; i++)
            {
                UI2DSprite star = GameObjectUtil.Instance.FindChildGameObject(starContainer, "Star" + i.ToString()).GetComponent<UI2DSprite>();
                star.sprite2D = SpriteSheetUtil.Instance.GetSpriteByName("icon_ranking_star_stage");
            }
        }
    }

    /// <summary>
    /// Places a button relative to its prerequisite and reports whether it can be played. A stage
    /// with a prerequisite sits one icon-size step away from that stage's button and is playable
    /// only once the player's stage records contain the prerequisite. A stage without one is placed
    /// along the first row and is always playable.
    /// </summary>
    public bool SetPosition(LevelButton button, UI2DSprite sprite)
    {
        // Gap added to each icon dimension; with a 100x100 sprite, each step is 170 units.
        float padding = 70;
        StageGeneral stageHolding = button.stageHolding;

        // The prerequisite button is found by child name among the grid buttons already created.
        GameObject requireStageGameObject = GameObjectUtil.Instance.FindChildGameObject(levelGrid.gameObject, stageHolding.requireStageGeneralID.ToString());
        UI2DSprite requireRotateIcon = GameObjectUtil.Instance.FindChildGameObject(button.gameObject, "Direction").GetComponent<UI2DSprite>();

        float spriteHeight = sprite.sprite2D.rect.height + padding;
        float spriteWidth = sprite.sprite2D.rect.width + padding;

        bool isReadyToplay = false;

        if (stageHolding.requireStageGeneralID != 0)
        {
            float width = 0f;
            float height = 0f;
            float angle = 0;

            Vector3 rotatePosition;

            // Down on a 100-high sprite puts this button 170 below its prerequisite, while the
            // arrow rotates by the matching angle and moves to a fixed offset; any direction not
            // listed throws.
            switch (stageHolding.direction)
            {
                case StageGeneral.StageDirection.Down:
                    height = -spriteHeight;
                    angle = 0;
                    rotatePosition = new Vector3(padding, 0);
                    break;
                case StageGeneral.StageDirection.Up:
                    height = spriteHeight;
                    angle = 180;
                    rotatePosition = new Vector3(padding, -120);
                    break;
                case StageGeneral.StageDirection.Left:
                    width = -spriteWidth;
                    angle = -90;
                    rotatePosition = new Vector3(120, -padding);
                    break;
                case StageGeneral.StageDirection.Right:
                    width = spriteWidth;
                    angle = 90;
                    rotatePosition = new Vector3(7, -padding);
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }

            Vector3 positionPadding = new Vector3(width, height);

            button.transform.localPosition = requireStageGameObject.transform.localPosition + positionPadding;

            // Rotate is relative to the arrow's current rotation, which is the prefab's because
            // the button was just instantiated.
            requireRotateIcon.transform.Rotate(Vector3.forward * angle);
            requireRotateIcon.transform.localPosition = rotatePosition;

            // The prerequisite reference is resolved to its stage, and that stage's id is what
            // gets checked in the player's records.
            StageGeneral requireStage = region.GetStageGeneralByRefID(stageHolding.requireStageGeneralID);
            isReadyToplay = Main.GameManager.player.stages.IsContainsKey(requireStage.id);
        }
        else
        {
            requireRotateIcon.gameObject.SetActive(false);
            // Without a prerequisite, Left keeps the prefab position, Right moves two steps right
            // and every other direction one step; with a 100-wide sprite that is 0, 340 or 170
            // units.
            switch (stageHolding.direction)
            {
                case StageGeneral.StageDirection.Left:
                    break;
                case StageGeneral.StageDirection.Right:
                    button.transform.localPosition += Vector3.right * spriteWidth * 2;
                    break;
                default:
                    button.transform.localPosition += Vector3.right * spriteWidth;
                    break;
            }
            isReadyToplay = true;
        }
        return isReadyToplay;
    }
	
	/// <summary>
	/// Empties the grid and hides the panel without touching the status bar or reopening the world,
	/// unlike CloseAndDestroyLevel.
	/// </summary>
	public void CloseForReady()
	{
		GameObjectUtil.Instance.DestroyAllChildren(levelGrid.gameObject);
		gameObject.SetActive(false);
	}

	/// <summary>
	/// Full exit: clears the buttons, hides the home button, reopens the world and zeroes the grid
	/// size, so the next LoadStageLevel measures from empty bounds; the button argument is unused,
	/// so null is accepted.
	/// </summary>
	public void CloseAndDestroyLevel(GameObject button)
	{
		GameObjectUtil.Instance.DestroyAllChildren(levelGrid.gameObject);
		MonoInstance<StatusBar>.Instance.SetShowHomeButton(false);
		MonoInstance<WorldManage>.Instance.ReOpenWorld();
		levelGrid.width = 0;
		levelGrid.height = 0;
		gameObject.SetActive(false);
	}
}
