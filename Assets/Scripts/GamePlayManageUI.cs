/*
 * Runs the in-battle HUD on NGUI widgets: health and skill bars, combo label, warning overlays,
 * friend button, buff icons, time gauge and fading panels. Health bars work by moving the clip
 * offset of UIPanel masks. GetRealSizeBar, started by SetUiOnGameStart, measures the bar sprites
 * after half a second, stores each bar's minimum and maximum offset, then calls SetBarUI, so bar
 * updates before that map onto zero bounds. Update eases the red damage masks toward the real
 * masks every frame. Game values are read from the GamePlayController singleton, and the friend
 * methods write trunToFriend and onFriend back to it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GamePlayManageUI : MonoBehaviour {
    /// <summary>
    /// Fraction of a bar sprite's width kept as a gap at the ends; for a 300-wide sprite the gap is
    /// 15.9, so offsets run from 15.9 to 292.05.
    /// </summary>
    private const float HP_BAR_GAP_PERCENT = 0.053f;

    /// <summary>
    /// Bounds for the clip offsets of the HP masks; they stay zero until GetRealSizeBar has run.
    /// </summary>
    private float minPlayerHpBar;
    private float maxPlayerHpBar;
    private float minEnemyHpBar;
    private float maxEnemyHpBar;
    #region Widget
    /// <summary>
    /// Red bars tinted by SetHitTweenBar each time the matching health value is set.
    /// </summary>
    public UI2DSprite redEnemyHpBar;
    public UI2DSprite redPlayerHpBar;

    public UI2DSprite playerSkillBar;
    public UI2DSprite enemyElement;
    public UI2DSprite playerElement;
    public UI2DSprite playerIconSkill;

    public UI2DSprite playerSlot;
    public UI2DSprite enemySlot;


    public SpriteRenderer darkContainer;
    public SpriteRenderer container;
    public SpriteRenderer blackMaskContainer;

    public GameObject pausePanel;
    public GameObject loadPanel;
    public GameObject skillPanel;
    /// <summary>
    /// Instantiated once per buff icon under iconBuffGrid.
    /// </summary>
    public GameObject iconBuffPrefab;

    public UILabel enemyTurn;
    public UILabel enemyCount;
    public UILabel enemySkillTurn;
    public UILabel playerCoin;
    public UILabel diamondPartLabel;
    public UILabel diamondLabel;
    public UILabel ComboLabel;
    

    /// <summary>
    /// Start replaces these inspector references with objects found by name in the scene.
    /// </summary>
    public UIPanel playerMaskHp;
    public UIPanel redPlayerMaskHp;
    public UISlider playerMaskSkill;

    public UIPanel enemyMaskHp;
    public UIPanel redEnemyMaskHp;

    public UIPanel playerCoinPanel;
    public UIPanel diamondPanel;
    public UIPanel warnningBoss;

    public UI2DSprite warnning;
    public UI2DSprite innerRed;
    public UI2DSprite flashSheet;
    public UI2DSprite playerWarnningHp;
    public UI2DSprite enermyWarnningHp;

    public bool isSmallDevice = false;
    /// <summary>
    /// Keeps the SetWarnningGo loop running while true; it is set only on the animated path of
    /// SetWarnningSheet.
    /// </summary>
    private bool isWarnning = false;
    /// <summary>
    /// Width of the warning sprite captured in Start and restored when the growing loop ends.
    /// </summary>
    private int warnningWidth = 0;

    //For Friend
    private UIButton friendButton;
    private UILabel friendLabel;
    private UI2DSpriteAnimation friendAnim;
    private UI2DSprite friendSprite;
    #endregion
    #region TimeLimit
    public UISlider timeGage;
    public GameObject timeGageObject;
    /// <summary>
    /// Children of this grid are named after the buff icon path, which is how RemoveIconBuff finds
    /// them.
    /// </summary>
    public UIGrid iconBuffGrid;
    public TimeUpScriptManager timeObj;
    #endregion
    #region tip
    public UIWidget tipWidget;
    #endregion


    /// <summary>
    /// Loads the background for the region of the currently chosen stage before any Start runs, so
    /// Main.GameManager and its stage choice must already be set.
    /// </summary>
    void Awake()
    {
        SpriteSheetUtil.Instance.InitGameSceneBackGround(Main.GameManager.gameScence.stageChoose.regionName.ToString());

    }

    /// <summary>
    /// Each named object must exist in the scene, since GetComponent is called straight on the
    /// result of GameObject.Find.
    /// </summary>
    void Start () {
        darkContainer = GameObject.Find("DarkContainer").GetComponent<SpriteRenderer>();

        playerMaskHp = GameObject.Find("PlayerHpMaskPanel").GetComponent<UIPanel>();
        redPlayerMaskHp = GameObject.Find("PlayerTmpHpMaskPanel").GetComponent<UIPanel>();
        playerMaskSkill = GameObject.Find("PlayerSkillMaskPanel").GetComponent<UISlider>();

        enemyMaskHp = GameObject.Find("EnemyHpMaskPanel").GetComponent<UIPanel>();
        redEnemyMaskHp = GameObject.Find("EnemyTmpHpMaskPanel").GetComponent<UIPanel>();

        warnningWidth = warnning.width;

    }
	
    /// <summary>
    /// Updates the coin label, starts bar measurement, hides the pause panel, puts the skill icon
    /// in its disabled state and hides the warning overlay on the next frame.
    /// </summary>
    public void SetUiOnGameStart()
    {
        
        SetPlayerCoin();
        StartCoroutine(GetRealSizeBar());

        SetPausePanel(false);
        SetPlayerSkillIcon();
        StartCoroutine(SetWarnningSheet(false, false));


    }
    

    /// <summary>
    /// Player offsets are positive and enemy offsets negative (SetEnemyBar negates them), so damage
    /// moves the real player mask down and the real enemy mask up, hence the opposite comparisons.
    /// While behind, a red mask closes deltaTime times the remaining gap each frame; with a gap of
    /// 100 and deltaTime 0.02 it moves 2 units. Once it has caught up or passed, for example after
    /// healing, it snaps to the real mask.
    /// </summary>
    void Update () {

        

        if (redEnemyMaskHp.clipOffset.x < enemyMaskHp.clipOffset.x)
        {
            redEnemyMaskHp.clipOffset -= new Vector2(Time.deltaTime * (redEnemyMaskHp.clipOffset.x - enemyMaskHp.clipOffset.x), enemyMaskHp.clipOffset.y);
        }
        else {
            redEnemyMaskHp.clipOffset = new Vector2(enemyMaskHp.clipOffset.x, enemyMaskHp.clipOffset.y);
        } 
        if (redPlayerMaskHp.clipOffset.x > playerMaskHp.clipOffset.x)
        {
            redPlayerMaskHp.clipOffset -= new Vector2(Time.deltaTime * (redPlayerMaskHp.clipOffset.x - playerMaskHp.clipOffset.x), playerMaskHp.clipOffset.y);
        }
        else
        {
            redPlayerMaskHp.clipOffset = new Vector2(playerMaskHp.clipOffset.x, playerMaskHp.clipOffset.y);
        }

    }

    /// <summary>
    /// Reads sprite sizes after 0.5 s. Example: a player sprite 300 wide at local x 20 gives gap
    /// 15.9, max 292.05 and newCenterX 272.05. The player masks are centred at -272.05 and the
    /// enemy masks reuse the same value with the opposite sign, both at a fixed y of 18.
    /// </summary>
    IEnumerator GetRealSizeBar() {
        yield return new WaitForSeconds(0.5f);
     
        //playerMaskHp
        var playerHpSprite = GameObjectUtil.Instance.FindChildGameObject(playerMaskHp.gameObject, "PlayerBarHP").GetComponent<UI2DSprite>();
        var sizeP = playerHpSprite.localSize;
        float wpG = (sizeP.x * HP_BAR_GAP_PERCENT);
        float wpG2 = wpG / 2f;

        minPlayerHpBar = wpG;
        maxPlayerHpBar = sizeP.x - wpG2;
        var newCenterX = maxPlayerHpBar - playerHpSprite.transform.localPosition.x;

        playerMaskHp.SetRect(-newCenterX, 18, sizeP.x, sizeP.y);
        redPlayerMaskHp.SetRect(-newCenterX, 18, sizeP.x, sizeP.y);

        var enemyHp = GameObjectUtil.Instance.FindChildGameObject(enemyMaskHp.gameObject, "EnemyBarHP").GetComponent<UI2DSprite>();
        var sizeE = enemyHp.localSize;
        float weG = (sizeE.x * HP_BAR_GAP_PERCENT);
        float weG2 = weG / 2f;

        minEnemyHpBar = weG;
        maxEnemyHpBar = sizeE.x - weG2;
        enemyMaskHp.SetRect(newCenterX, 18, sizeE.x, sizeE.y);
        redEnemyMaskHp.SetRect(newCenterX, 18, sizeE.x, sizeE.y);
        SetBarUI();
    }

    /// <summary>
    /// The last space-separated word of the current text is parsed as the previous combo, so the
    /// label must end in an integer such as "COMBO x 3" or int.Parse throws. The text changes and
    /// slides in only when the controller's combo differs and is above 1. The colour is still set
    /// from the gem type, and unknown types get the same blue as SkillGem.
    /// </summary>
    public void SetComboLabel(GemType type)
    {
        
        string[] tmpLevelA = ComboLabel.text.Split(' ');
        string tmpLevelCombo = tmpLevelA[tmpLevelA.Length - 1];

        Debug.Log("SetComboLabel :: " + tmpLevelCombo);

        if (int.Parse(tmpLevelCombo) != MonoInstance<GamePlayController>.Instance.combo && MonoInstance<GamePlayController>.Instance.combo > 1)
        {
            ComboLabel.text = "COMBO x " + MonoInstance<GamePlayController>.Instance.combo.ToString();
            SetComboAnimation(true);
        }

        Color32 color32;
        color32 = new Color32();
        switch (type)
        {
            case GemType.AttackGem:
                color32 = new Color32(255, 0, 0, 255);
                break;
            case GemType.CoinGem:
                color32 = new Color32(255, 201, 0, 255);
                break;
            case GemType.PetGem:
                color32 = new Color32(117, 52, 168, 255);
                break;
            case GemType.PotionGem:
                color32 = new Color32(255, 107, 170, 255);
                break;
            case GemType.SkillGem:
                color32 = new Color32(0, 117, 243, 255);
                break;
            default:
                color32 = new Color32(0, 117, 243, 255);
                break;
        }
        ComboLabel.color = color32;
    }

    /// <summary>
    /// Showing snaps the label to x 100 and slides it to x 0 over 0.1 s. Hiding is delayed through
    /// DoEndCombo, which is started by name so it can be stopped by that name.
    /// </summary>
    public void SetComboAnimation(bool isShow)
    {
        if (isShow)
        {
            ComboLabel.gameObject.SetActive(true);
            TweenPosition.Begin(ComboLabel.gameObject, 0, new Vector3(100f, -290f));
            TweenPosition.Begin(ComboLabel.gameObject, 0.1f, new Vector3(0f, -290f));

        }
        else
        {
            StartCoroutine("DoEndCombo");
        }
    }
    /// <summary>
    /// Resetting the text to "COMBO x 0" keeps the next parse in SetComboLabel valid, and the label
    /// is parked at its start position before it is hidden.
    /// </summary>
    IEnumerator DoEndCombo()
    {
        yield return new WaitForSeconds(1.0f);
        ComboLabel.text = "COMBO x 0";
        TweenPosition.Begin(ComboLabel.gameObject, 0, new Vector3(100f,-290f));
        ComboLabel.gameObject.SetActive(false);
    }
    #region TimingScaleBar
    public void SetTimeActive(bool isActive) {
        timeGageObject.SetActive(isActive);
    }

    /// <summary>
    /// Value is the slider fraction, where 1 is a full gauge.
    /// </summary>
    public void SetTimingScaleBar(float percent) {
        
        timeGage.value = percent;
    }


    #endregion
    public void SetDiamondPanel(bool isActive) {
        diamondPanel.gameObject.SetActive(isActive);
    }

    public void SetDiamondLabel(int diamondPart, int maxDiamond)
    {

        diamondPartLabel.text = diamondPart.ToCurrency()
            + "/" + maxDiamond.ToCurrency(); 
    }

    public void SetDiamond(int diamond) {
        diamondLabel.text = diamond.ToCurrency();
    }

    /// <summary>
    /// Works only when the player has a friend. It starts a countdown of 6 turns with the friend
    /// off, adds the FriendBTN prefab from Resources under the pet grid and caches its button,
    /// label, icon and animation. SetFriendLabel and SetFriendButton use those cached parts, so
    /// they must be called after this has created the button.
    /// </summary>
    public void CreateFriendButton(UIGrid petGrid) {
        if (MonoInstance<GamePlayController>.Instance.playerAttribute.friend != null) {
            MonoInstance<GamePlayController>.Instance.trunToFriend = 6;
            MonoInstance<GamePlayController>.Instance.onFriend = false;
            GameObject friendPrefab = Resources.Load("Prefabs/FriendBTN") as GameObject;
            GameObject friendBtn = GameObjectUtil.Instance.AddChild(petGrid.gameObject, friendPrefab);
            friendButton = friendBtn.GetComponent<UIButton>();
            friendLabel = GameObjectUtil.Instance.FindChildGameObject(friendBtn, "FriendTrunLabel").GetComponent<UILabel>();
            friendSprite = GameObjectUtil.Instance.FindChildGameObject(friendBtn, "FriendIcon").GetComponent<UI2DSprite>();
            friendAnim = friendSprite.gameObject.GetComponent<UI2DSpriteAnimation>();
            SetFriendLabel(MonoInstance<GamePlayController>.Instance.trunToFriend);
            petGrid.enabled = true;
        }
    }

    /// <summary>
    /// A count of zero or less makes the friend available: the icon animates, the button is on and
    /// the number is hidden. Otherwise the remaining count is shown and the button is off.
    /// </summary>
    public void SetFriendLabel(int trun) {
        if (trun <= 0)
        {
            friendAnim.enabled = true;
            SetFriendButton(true);
            friendLabel.gameObject.SetActive(false);
        }
        else {
            friendLabel.gameObject.SetActive(true);
            friendLabel.text = trun.ToString();
            friendAnim.enabled = false;
            SetFriendButton(false);
        }
    }

    /// <summary>
    /// Turning the collider on or off decides whether clicks register. The icon gets the two-frame
    /// active animation or the single disabled frame, and the state is copied to
    /// GamePlayController.onFriend.
    /// </summary>
    public void SetFriendButton(bool isActive) {
        BoxCollider box = friendButton.gameObject.GetComponent<BoxCollider>();
        box.enabled = isActive;
        UI2DSpriteAnimation anim = friendSprite.gameObject.GetComponent<UI2DSpriteAnimation>();
        if (isActive)
        {
            friendButton.SetState(UIButtonColor.State.Normal, true);
            anim.frames = new Sprite[] { SpriteSheetUtil.Instance.GetSpriteByName("FF"), SpriteSheetUtil.Instance.GetSpriteByName("FF_1") };
        }
        else
        {
            friendButton.SetState(UIButtonColor.State.Disabled, true);
            anim.frames = new Sprite[] { SpriteSheetUtil.Instance.GetSpriteByName("FF_D") };
        }

        MonoInstance<GamePlayController>.Instance.onFriend = isActive;

    }


    /// <summary>
    /// Hides the load panel one second after the call.
    /// </summary>
    public void SetLoadPanel() {
        
        StartCoroutine(DoCloseLoadPanel());
    }

    public void SetPausePanel(bool isPause)
    {
        pausePanel.SetActive(isPause);
    }

    public void SetSkillPanel(bool isSkill) {
        skillPanel.SetActive(isSkill);
    }

    /// <summary>
    /// Health fraction is mapped into the measured range. Example: hp 30 of 100 gives 0.3, which
    /// turns the warning on because 0.3 is within (0, 0.3]. With bounds 15.9 and 292.05 the offset
    /// is 276.15 * 0.3 + 15.9 = 98.745. The skill fraction is mg over the selected skill's mpUse. A
    /// positive value is animated upward and zero or less is set at once. Each call with a positive
    /// value starts another tween coroutine.
    /// </summary>
    public void SetBarUI(string debug = null)
    {

        float percent = 0f;
        if (playerMaskHp.IsNotNull()) {
            percent = (float)MonoInstance<GamePlayController>.Instance.playerAttribute.hp /  (float)MonoInstance<GamePlayController>.Instance.playerAttribute.maxHp ;
            SetWarnningHpBar(playerWarnningHp, (percent <= 0.3f && percent > 0f));

            float tmpBar = (maxPlayerHpBar - minPlayerHpBar) * percent + minPlayerHpBar;
            playerMaskHp.clipOffset = new Vector2(tmpBar, 0);
            SetHitTweenBar(redPlayerHpBar);
        }
        if (playerMaskSkill.IsNotNull())
        {
            percent = (float)MonoInstance<GamePlayController>.Instance.playerAttribute.mg / (float)MonoInstance<GamePlayController>.Instance.playerAttribute.player.playerSkillModel.playerSelectedSkill.sl.mpUse; 

            if (percent > 0)
            {
                StartCoroutine(DoTweenSkillPoint(percent));
            }
            else {
                playerMaskSkill.value = percent;
            } 
        }
    }

    /// <summary>
    /// Waits one frame first. The animated path flashes the sheet from 0 to 0.8 alpha over 0.2 s,
    /// sets isWarnning, starts the width loop, then fades the flash out over 0.5 s while showing or
    /// hiding the warning sprites. The plain path clears the flash and toggles the sprites at once.
    /// Turning off stops the loop by name.
    /// </summary>
    public IEnumerator SetWarnningSheet(bool isActive,bool isAnimate) {
        yield return null;

        
            if (isAnimate)
            {
                TweenAlpha.Begin(flashSheet.gameObject, 0, 0);
                TweenAlpha.Begin(flashSheet.gameObject, 0.2f, 0.8f);
                yield return new WaitForSeconds(0.2f);

                isWarnning = isActive;
                StartCoroutine("SetWarnningGo");

                TweenAlpha.Begin(flashSheet.gameObject, 0.5f, 0);
                warnning.gameObject.SetActive(isActive);
                innerRed.gameObject.SetActive(isActive);
                yield return new WaitForSeconds(0.5f);
            }
            else {
                TweenAlpha.Begin(flashSheet.gameObject, 0, 0);
                warnning.gameObject.SetActive(isActive);
                innerRed.gameObject.SetActive(isActive);
            }
            if(!isActive) StopCoroutine("SetWarnningGo");
            
       
    }

    /// <summary>
    /// Widens the warning sprite by 5 each frame while isWarnning is true, then puts back the width
    /// saved in Start.
    /// </summary>
    IEnumerator SetWarnningGo() {
        yield return null;
        while (isWarnning)
        {
            warnning.width += 5;
            yield return new WaitForEndOfFrame();
        }
        if (!isWarnning)
        {
            warnning.width = warnningWidth;
        }
    }

    /// <summary>
    /// Same mapping as the player bar, but the offset is negated because the enemy mask clips from
    /// the other side. Example: hp 50 of 200 gives 0.25, which turns the warning on.
    /// </summary>
    public void SetEnemyBar(float hp, float maxHp) {

        

        float percent = hp / maxHp;
        SetWarnningHpBar(enermyWarnningHp,( percent <= 0.3f && percent > 0f));

        float tmpBar = (maxEnemyHpBar - minEnemyHpBar) * percent + minEnemyHpBar;
        enemyMaskHp.clipOffset = new Vector2(-tmpBar, 0);
        SetHitTweenBar(redEnemyHpBar);
    }

    /// <summary>
    /// When shown, the warning sprite pulses between alpha 1 and 0.3 every 0.2 s in ping-pong. When
    /// hidden, it is only deactivated.
    /// </summary>
    public void SetWarnningHpBar(UI2DSprite bar,bool isActive) {
        bar.gameObject.SetActive(isActive);
        if (isActive) {
            TweenAlpha.Begin(bar.gameObject, 0, 1);
            TweenAlpha tAlpha = TweenAlpha.Begin(bar.gameObject, 0.2f, 0.3f);
            tAlpha.style = UITweener.Style.PingPong;
        }
    }
    /// <summary>
    /// The sprite name is the element's enum name followed by "_EL".
    /// </summary>
    public void SetEnemyElement(ElementType element)
    {

        enemyElement.sprite2D = SpriteSheetUtil.Instance.GetSpriteByName(element.ToString()+ "_EL");
    }
    /// <summary>
    /// Disabled state of the skill icon: not clickable, "_disable" sprite, alpha 0.3. It matches
    /// the false branch of SetPlayerBeforeSkillIcon.
    /// </summary>
    public void SetPlayerSkillIcon() {
        BoxCollider box = playerIconSkill.gameObject.GetComponent<BoxCollider>();
        box.enabled = false;
        playerIconSkill.sprite2D = SpriteSheetUtil.Instance.GetSpriteByName(MonoInstance<GamePlayController>.Instance.playerAttribute.player.playerSkillModel.playerSelectedSkill.iconPath+"_disable");
        TweenAlpha.Begin(playerIconSkill.gameObject, 0, 0.3f);
    }

    /// <summary>
    /// True shows the normal icon, makes it clickable and pulses its alpha between 1 and 0.5. False
    /// returns it to the disabled state.
    /// </summary>
    public void SetPlayerBeforeSkillIcon(bool isSKill)
    {
        BoxCollider box = playerIconSkill.gameObject.GetComponent<BoxCollider>();
        if (isSKill)
        {
            playerIconSkill.sprite2D = SpriteSheetUtil.Instance.GetSpriteByName(MonoInstance<GamePlayController>.Instance.playerAttribute.player.playerSkillModel.playerSelectedSkill.iconPath);
            box.enabled = true;
            TweenAlpha.Begin(playerIconSkill.gameObject, 0, 1);
            TweenAlpha tAlpha = TweenAlpha.Begin(playerIconSkill.gameObject, 0.2f, 0.5f);
            tAlpha.style = UITweener.Style.PingPong;
        }
        else {
            playerIconSkill.sprite2D = SpriteSheetUtil.Instance.GetSpriteByName(MonoInstance<GamePlayController>.Instance.playerAttribute.player.playerSkillModel.playerSelectedSkill.iconPath + "_disable");
            box.enabled = false;
            TweenAlpha.Begin(playerIconSkill.gameObject, 0, 0.3f);
        }
    }
    

    public void SetEnemyWaveCount(int enemyCount, int maxEnemy) {
        this.enemyCount.text = enemyCount.ToString() + "/" + maxEnemy.ToString();
    }

    /// <summary>
    /// Both labels get the same number, and isSkill picks which one is visible.
    /// </summary>
    public void SetEnemyTurn(int turn, bool isSkill)
    {
        this.enemyTurn.text = turn.ToString();
        this.enemySkillTurn.text = turn.ToString();
        if (isSkill)
        {
            enemyTurn.gameObject.SetActive(false);
            enemySkillTurn.gameObject.SetActive(true);
        }
        else {
            enemyTurn.gameObject.SetActive(true);
            enemySkillTurn.gameObject.SetActive(false);
        }
    }
    /// <summary>
    /// The label shows the sum from GetSumCoin after GameCalculator.GetCalculateCoin, not the raw
    /// sum.
    /// </summary>
    public void SetPlayerCoin()
    {
        if (playerCoin.IsNotNull())
        {
            GamePlayController gamePlay = MonoInstance<GamePlayController>.Instance;

            int coin = gamePlay.GetSumCoin();
            var coinCal = GameCalculator.GetCalculateCoin(coin);
            this.playerCoin.text =  coinCal.ToCurrency() ;
        }
    }

    /// <summary>
    /// Dimming starts only when the alpha is exactly 0 and fades to 0.4. Undimming starts only when
    /// it is exactly 0.4. A call made while a fade is partway has no effect.
    /// </summary>
    public void SetAnimatingUI(bool isAnimation)
    {
        GameObject darkObj = darkContainer.gameObject;
        float dAlpha = darkContainer.GetComponent<SpriteRenderer>().color.a;
       
        if (isAnimation)
        {
            if (dAlpha == 0)
            {
                TweenAlpha.Begin(darkObj, 0, 0);
                TweenAlpha.Begin(darkObj, 0.3f, 0.4f);
            }
        }
        else
        {
            if (dAlpha == 0.4f)
            {
                TweenAlpha.Begin(darkObj, 0, 0.4f);
                TweenAlpha.Begin(darkObj, 0.3f, 0);
            }
        }
    }

    /// <summary>
    /// Each call first forces the start alpha, so a repeated call restarts the 0.3 s fade from
    /// fully hidden or fully shown.
    /// </summary>
    public void SetMaskPanel(bool isEnable) {
        GameObject maskObj = blackMaskContainer.gameObject;
        if(isEnable)
        {
            TweenAlpha.Begin(maskObj, 0, 0f);
            TweenAlpha.Begin(maskObj, 0.3f, 1f);
        }
        else
        {
            TweenAlpha.Begin(maskObj, 0, 1f);
            TweenAlpha.Begin(maskObj, 0.3f, 0f);
        }
    }

    /// <summary>
    /// Same forced-start fade as SetMaskPanel, applied to the tip widget.
    /// </summary>
    public void SetTipPanel(bool isEnable)
    {
        GameObject tipObj = tipWidget.gameObject;
        if (isEnable)
        {
            TweenAlpha.Begin(tipObj, 0, 0f);
            TweenAlpha.Begin(tipObj, 0.3f, 1f);
        }
        else
        {
            TweenAlpha.Begin(tipObj, 0, 1f);
            TweenAlpha.Begin(tipObj, 0.3f, 0f);
        }
    }
    /// <summary>
    /// Resets the bar to white, then fades it to red over 1.2 s, so each hit restarts the flash.
    /// </summary>
    public void SetHitTweenBar(UI2DSprite bar) {
        bar.color = Color.white;
        TweenColor.Begin(bar.gameObject, 1.2f, Color.red);
    }

    public void AddIconBuff(Skill buff) {
        AddIconBuff(buff.iconPath);
    }

    /// <summary>
    /// Looks up the sprite "icon_" plus the name, but names the child with the bare name so
    /// RemoveIconBuff can find it by iconPath. If the sprite lookup fails with a
    /// KeyNotFoundException or a UnityException, the error is logged and no icon is added.
    /// </summary>
    public void AddIconBuff(string name) {
        try
        {
            Debug.Log("buff icon :: "+ "icon_" + name);
            Sprite sp = SpriteSheetUtil.Instance.GetSpriteByName("icon_" + name);
            if (sp.IsNotNull())
            {
                UI2DSprite buffIconSp = GameObjectUtil.Instance.AddChild(iconBuffGrid.gameObject, iconBuffPrefab).GetComponent<UI2DSprite>();
                buffIconSp.sprite2D = sp;
                buffIconSp.gameObject.name = name;
                iconBuffGrid.Reposition();
                iconBuffGrid.enabled = true;
            }
        }
        catch (KeyNotFoundException e)
        {
            Debug.Log("iconBuff No texture " + e.Message);
        }
        catch (UnityException e)
        {
            Debug.Log("iconBuff No texture " + e.Message);
        }
    }

    /// <summary>
    /// Destroy removes the object only after the current frame.
    /// </summary>
    public void RemoveIconBuff(Skill buff) {
        GameObject rmObject = GameObjectUtil.Instance.FindChildGameObject(iconBuffGrid.gameObject, buff.iconPath);
        Destroy(rmObject);
        iconBuffGrid.Reposition();
        iconBuffGrid.enabled = true;
    }

    /// <summary>
    /// Raises the slider from its current value at 2 per second until it reaches the target, and
    /// can overshoot by one step. Example: from 0 to 0.5 at about 0.033 per step takes 15 steps. It
    /// never lowers the value, so a smaller target leaves the slider where it is.
    /// </summary>
    IEnumerator DoTweenSkillPoint(float percent) {

        float tmpPercent = playerMaskSkill.value;
        float speed = 2f;

        while (playerMaskSkill.value < percent)
        {
            
            tmpPercent += Time.deltaTime * speed;
            playerMaskSkill.value = tmpPercent;
            yield return new WaitForSeconds(Time.deltaTime);
        }
        
    }

    IEnumerator DoCloseCoinPanel()
    {
        yield return new WaitForSeconds(1.5f);
        playerCoinPanel.enabled = false;


    }

    /// <summary>
    /// Hides the load panel after a one-second wait.
    /// </summary>
    IEnumerator DoCloseLoadPanel() {
        yield return new WaitForSeconds(1.0f);
        loadPanel.SetActive(false);
    }

    
}
