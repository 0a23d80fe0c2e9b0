/*
 * Builds a level-up panel from a prefab under the "UI Root" object and fills it. It shows each
 * stat's old value beside its new one, the new level number, one icon per skill unlocked at that
 * level, and a share message. It then hides the panel at once. Show and Hide animate the panel's
 * scale with tweens, and Hide deactivates the panel when its tween finishes. Destroy hides the
 * panel, then runs the close callbacks through AcceptLevelUp and destroys the panel object, so the
 * callbacks fire only after the panel is hidden.
 */
using UnityEngine;
using System.Timers;
using System.Collections.Generic;

public class PlayerLevelUpDialog
{

    public delegate void AfterCloseCallBack();
    public delegate void AnimateFinishedDelegate();

    /// <summary>
    /// Tween lengths in seconds for Show and Hide; both use zero when animation is off.
    /// </summary>
    public const float ANIM_SHOW_TIME = 0.2f;
    public const float ANIM_HIDE_TIME = 0.15f;
    
    public GameObject hp;
    public GameObject atk;
    public GameObject mana;
    public GameObject guar;
    public GameObject heal;
    public GameObject coin;
    public GameObject critical;
    public GameObject maxEnergy;
    public GameObject levelBox;
    public GameObject skillBallPrefab;
    public GameObject button;
    public UIGrid skillUnlockGrid;

    public AnimateFinishedDelegate alertDialogDelegate;
    /// <summary>
    /// Multicast close callbacks: the constructor adds the caller's callback, and AcceptLevelUp
    /// invokes the list and then clears it.
    /// </summary>
    public AfterCloseCallBack afterClose;

    /// <summary>
    /// The instantiated panel; every child lookup, tween and the final destroy act on it.
    /// </summary>
    private GameObject gameObject;

    public PlayerLevelUpDialog( int oldLevelNumber , PlayerLevel newLevel,  AfterCloseCallBack callback) 
    {

        GameObject uiRoot = GameObject.Find("UI Root");
        // Without a UI Root the constructor stops here, leaving the panel and all element fields
        // unset.
        if (uiRoot.IsNull()) return;
        GameObject prefab = Resources.Load("Prefabs/LevelUpPanel") as GameObject;
        this.gameObject = MonoSingleton<GameObjectUtil>.Instance.AddChild(uiRoot, prefab) as GameObject;
        this.skillBallPrefab = Resources.Load("Prefabs/PlayerLevelUpSkillBall") as GameObject;

        skillUnlockGrid = MonoSingleton<GameObjectUtil>.Instance.FindChildGameObject(gameObject, "SkillUnlockGrid").GetComponent<UIGrid>();
        UIPanel panel = this.gameObject.GetComponent<UIPanel>();
        // Sort order 10 draws this panel in front of NGUI panels with a lower order.
        panel.sortingOrder = 10;
        this.afterClose += callback;

        this.hp         = MonoSingleton<GameObjectUtil>.Instance.FindChildGameObject(gameObject, "HP");
        this.atk        = MonoSingleton<GameObjectUtil>.Instance.FindChildGameObject(gameObject, "AtkIcon");
        this.mana       = MonoSingleton<GameObjectUtil>.Instance.FindChildGameObject(gameObject, "ManaIcon");
        this.guar       = MonoSingleton<GameObjectUtil>.Instance.FindChildGameObject(gameObject, "GuardianIcon");
        this.heal       = MonoSingleton<GameObjectUtil>.Instance.FindChildGameObject(gameObject, "HealIcon");
        this.coin       = MonoSingleton<GameObjectUtil>.Instance.FindChildGameObject(gameObject, "CoinIcon");
        this.critical   = MonoSingleton<GameObjectUtil>.Instance.FindChildGameObject(gameObject, "Critical");
        this.maxEnergy  = MonoSingleton<GameObjectUtil>.Instance.FindChildGameObject(gameObject, "MaxEnergyLabel");
        this.levelBox   = MonoSingleton<GameObjectUtil>.Instance.FindChildGameObject(gameObject, "LevelLabelBg");
        this.button     = MonoSingleton<GameObjectUtil>.Instance.FindChildGameObject(gameObject, "AcceptButton");

        PlayerLevelUpButton plbuttom    = this.button.GetComponent<PlayerLevelUpButton>();
        // Gives the accept button a reference back to this dialog.
        plbuttom.manageObj = this;

        // Despite its name, newPL holds the stats for the old level. Each SetStatusView call below
        // therefore passes the new level's value first and the old level's value second.
        PlayerLevel newPL = Main.PlayerManager.GetPlayerLevelStatus( oldLevelNumber);

        this.SetStatusView(this.hp,     newLevel.hp,          newPL.hp);
        this.SetStatusView(this.atk,    newLevel.atk,         newPL.atk);
        this.SetStatusView(this.mana,   newLevel.mgRate,      newPL.mgRate);
        this.SetStatusView(this.guar,   newLevel.guardianRate,newPL.guardianRate);
        this.SetStatusView(this.heal,   newLevel.hpRate,      newPL.hpRate);
        this.SetStatusView(this.coin,   newLevel.coinRate,    newPL.coinRate);
        this.SetStatusView(this.critical, newLevel.criRate,   newPL.criRate);
        this.SetStatusView(this.maxEnergy, newLevel.maxEnergy,newPL.maxEnergy);

        UILabel lvLabel = MonoSingleton<GameObjectUtil>.Instance.FindChildGameObject(this.levelBox, "LevelLabel").GetComponent<UILabel>();
        lvLabel.text = "LV." + newLevel.level.ToString();

        // Skills whose unlock level equals the new level; an empty list hides the whole unlock
        // section.
        List<Skill> skList = Main.SkillManager.modelContainer.GetSkillLevelUnlockList(newLevel.level);

        if (skList.Count > 0)
        {
            // The new-skill notification is set once per level-up that unlocks anything, not once
            // per skill.
            Main.GameManager.player.SetPlayerNotificationSkill( new PlayerNotificationNewSkill(true));

            foreach (Skill sk in skList)
            {
                GameObject skillSlot = MonoSingleton<GameObjectUtil>.Instance.AddChild(this.skillUnlockGrid.gameObject, 
                                                                                       this.skillBallPrefab) as GameObject;

                UI2DSprite skillSprite      = skillSlot.GetComponent<UI2DSprite>();
                skillSprite.sprite2D        = MonoInstance<SpriteSheetUtil>.Instance.GetSpriteByName(sk.iconPath);
            }
            this.skillUnlockGrid.Reposition();

        }
        else
        {
            this.skillUnlockGrid.transform.parent.gameObject.SetActive(false);
        }

        // set share message
        string shareMessage = ShareUtil.GetSharePlayerLvUpMessage(newLevel.level.ToString());
        MonoSingleton<GameObjectUtil>.Instance.FindChildGameObject(gameObject, "ShareFacebook").GetComponent<ShareFacebookController>().shareMessage = shareMessage;
        MonoSingleton<GameObjectUtil>.Instance.FindChildGameObject(gameObject, "ShareLine").GetComponent<ShareLineController>().shareMessage = shareMessage;

        // Hide(false) runs its finish step at once, so the panel starts scaled to zero and
        // inactive until Show is called.
        Hide(false);
    }

    /// <summary>
    /// Fills one stat row. The old label always shows oldValue, while the up arrow and new label
    /// appear only when the stat rose. For example, 120 and 100 show "100", an arrow and "120".
    /// Equal values such as 100 and 100 show only "100", with the new label and arrow at alpha
    /// zero.
    /// </summary>
    public void SetStatusView(GameObject parent, int newValue, int oldValue)
    {
        UILabel oldLb   = MonoSingleton<GameObjectUtil>.Instance.FindChildGameObject(parent, "OldLevelLabel").GetComponent<UILabel>();
        UILabel newLb   = MonoSingleton<GameObjectUtil>.Instance.FindChildGameObject(parent, "NewLevelLabel").GetComponent<UILabel>();

        UI2DSprite newArrow   = MonoSingleton<GameObjectUtil>.Instance.FindChildGameObject(parent, "UpArrow").GetComponent<UI2DSprite>();

        if (newValue - oldValue > 0)
        {
            newArrow.alpha = 1.0f;
            newLb.alpha = 1.0f;
            newLb.text = newValue.ToString();
        }
        else
        {
            newArrow.alpha = 0.0f;
            newLb.alpha = 0.0f;
        }
        oldLb.text = oldValue.ToString();
    }

    /// <summary>
    /// Activates the panel and scales it to 1.1 with ease-out over ANIM_SHOW_TIME, or instantly. A
    /// one-shot finish step then settles it back to 1.0 in 0.08 seconds. finishedDelegate is called
    /// as that settle tween starts, not after it ends.
    /// </summary>
    public void Show(bool isAnimate, AnimateFinishedDelegate finishedDelegate = null)
    {
        float t_s = (isAnimate) ? ANIM_SHOW_TIME : 0.0f;
        this.gameObject.SetActive(true);
        TweenScale scale = TweenScale.Begin(this.gameObject, t_s, new Vector3(1.1f, 1.1f, 1.1f));
        scale.method = UITweener.Method.EaseOut;
        EventDelegate e = new EventDelegate( delegate ()
        {
            TweenScale m_scale = TweenScale.Begin(this.gameObject, 0.08f, new Vector3(1.0f, 1.0f, 1.0f));
            m_scale.method = UITweener.Method.EaseInOut;
            if (finishedDelegate.IsNotNull())
            {
                finishedDelegate();
            }
        });
        // oneShot removes the callback after it runs, so later tweens on the same TweenScale do
        // not fire it again.
        e.oneShot = true;
        scale.AddOnFinished(e);
    }

    /// <summary>
    /// Scales the panel to zero over ANIM_HIDE_TIME, or over zero seconds. A one-shot finish step
    /// then deactivates it and calls finishedDelegate.
    /// </summary>
    public void Hide(bool isAnimate, AnimateFinishedDelegate finishedDelegate = null)
    {
        float t_s = (isAnimate) ? ANIM_HIDE_TIME : 0.0f;
        TweenScale scale = TweenScale.Begin(this.gameObject, t_s, new Vector3(0.0f, 0.0f, 0.0f));
        scale.method = UITweener.Method.EaseInOut;

        EventDelegate e = new EventDelegate( delegate ()
            {
                this.gameObject.SetActive(false);
                if (finishedDelegate.IsNotNull())
                {
                    finishedDelegate();
                }
            }
        );
        e.oneShot = true;
        scale.AddOnFinished(e);

        // Without animation the finish list is run right away and emptied, so the panel is
        // inactive and finishedDelegate has run before Hide returns.
        if (!isAnimate )
        {
            if (scale.onFinished.Count > 0 )
            {
                EventDelegate.Execute(scale.onFinished);
                scale.onFinished.Clear();
            }

        }
    }

    /// <summary>
    /// Runs every registered close callback, then clears the list so they do not run a second time.
    /// </summary>
    public void AcceptLevelUp()
    {
        afterClose();
        afterClose = null;
    }

    /// <summary>
    /// Hides the panel and, once hiding finishes, runs the close callbacks and destroys the panel
    /// object. With isAnimate false, all of this happens before Destroy returns.
    /// </summary>
    public void Destroy(bool isAnimate)
    {
        this.Hide(isAnimate, delegate ()
         {
             this.AcceptLevelUp();
             GameObject.Destroy(this.gameObject);
         }
        );
    }
}
