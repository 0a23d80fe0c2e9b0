/*
 * Drives the top status bar: the level, energy, diamond and coin labels, the title bar, the home
 * and back buttons, and three purchase panels. Each purchase panel holds thumbnails built from a
 * purchase list. Init wires a default click handler that routes by button name to SetActivePanel.
 * SetActivePanel refreshes the labels, then shows one purchase panel while hiding the title bar,
 * or closes them all and restores the title bar. Callers can stack extra click handlers on the
 * buttons, and OpenPanel triggers the whole stack as if the button were clicked.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class StatusBar : MonoInstance<StatusBar>
{
    /// <summary>
    /// None closes every purchase panel and restores the title bar.
    /// </summary>
    public enum PurchasePanelType
    {
        Coin,
        Diamond,
        Energy,
        None
    }

    #region Field
    /// <summary>
    /// Remembered so that closing a purchase panel restores the title bar to the state last set
    /// through ActiveTitleBar.
    /// </summary>
    public bool isActiveTitleBar = true;
    public bool isActiveHomeButton = true;
    public NGUIText.Alignment titleLabelAlignment = NGUIText.Alignment.Center;

    public UIButton addCoinButton;
    public UIButton addDiamondButton;
    public UIButton addEnergyButton;

    public UILabel levelLabel;
    public UILabel energyLabel;
    public UILabel diamondLabel;
    public UILabel coinLabel;

    public UI2DSprite coinIcon;
    public UI2DSprite diamondIcon;
    public UI2DSprite energyIcon;

    public GameObject titleBar;
    public UILabel titleLabel;
    public UIButton backButton;

    public GameObject purchaseBg;
    public GameObject purchaseTitleBarPanel;
    public UILabel purchaseTitleLabel;
    public UIButton purchaseBackButton;

    public UIButton homeButton;
    public GameObject coinPanel;
    public GameObject diamondPanel;
    public GameObject energyPanel;

    public GameObject coinGrid;
    public GameObject diamondGrid;
    public GameObject energyGrid;

    public GameObject coinScrollBar;
    public GameObject diamondScrollBar;
    public GameObject energyScrollBar;

    public GameObject energyCounterButton;

    public GameObject emitterPanel;
    public GameObject container;
    #endregion

    #region First draw
    /// <summary>
    /// Attaches the default handler to the three add buttons and the purchase back button, and
    /// applies the stored alignment and home-button flag. It also builds every purchase list, fills
    /// the labels when a player exists and closes all purchase panels.
    /// </summary>
    public void Init()
    {
        AddDefaultOnClickEvent(addEnergyButton);
        AddDefaultOnClickEvent(addDiamondButton);
        AddDefaultOnClickEvent(addCoinButton);
        AddDefaultOnClickEvent(purchaseBackButton);
        this.SetTitleLabelAlignment(this.titleLabelAlignment);
        this.SetShowHomeButton(this.isActiveHomeButton);

        // Assigning with = replaces any earlier click handler on the energy counter.
        UIEventListener.Get(this.energyCounterButton).onClick = new UIEventListener.VoidDelegate(ShowEnergyCounter);

        CreateThumb();
        if (Main.GameManager.player.IsNotNull())
        {
            this.SetLevelLabel((int)Main.GameManager.player.level);
            this.SetEnergyLabel((int)Main.GameManager.player.energy.value, Main.GameManager.player.baseLevelStatus.maxEnergy);
            this.SetDiamondLabel((int)Main.GameManager.player.playerDiamond);
            this.SetCoinLabel((int)Main.GameManager.player.playerCoin);
        }
        this.SetActivePanel( PurchasePanelType.None);
    }
    #endregion

    #region Timer
    public void ShowEnergyCounter(GameObject button)
    {
        // The countdown is shown only while energy is below its maximum. Convert.ToInt32 rounds
        // the remaining seconds to the nearest integer, so 95.6 becomes 96. TimeCounter ignores
        // the call while a countdown is already running.
        if ((int)Main.GameManager.player.energy.value < Main.GameManager.player.baseLevelStatus.maxEnergy)
        {
            if (Main.PG_TimeManager.energyTimeModel.IsNotNull())
                MonoSingleton<TimeCounter>.Instance.StartCountdown(System.Convert.ToInt32(Main.PG_TimeManager.energyTimeModel.remainingTime.TotalSeconds));
        }
    }
    #endregion

    #region ShowHide
    public void SetHideStatusBar(bool isHide)
    {
        container.SetActive(isHide);
    }

    #endregion

    #region Coin/DiamondDraw
    /// <summary>
    /// Fills all three purchase grids, then scrolls each list back to its start.
    /// </summary>
    public void CreateThumb()
    {
        this.DrawThumb(Main.InAppPurchaseManager.coinList, this.coinGrid);
        this.DrawThumb(Main.InAppPurchaseManager.diamondList, this.diamondGrid);
        this.DrawThumb(Main.InAppPurchaseManager.energyList, this.energyGrid);
        this.ResetScrollBar();
    }

    public void CreateDiamondThumb()
    {
        this.DrawThumb(Main.InAppPurchaseManager.diamondList, this.diamondGrid);
        this.ResetScrollBar();
    }

    /// <summary>
    /// A scroll bar value of zero puts each list at its start, and UpdatePosition moves the scroll
    /// view to match.
    /// </summary>
    private void ResetScrollBar()
    {
        this.coinScrollBar.GetComponent<UIScrollBar>().value = 0.0f;
        this.coinScrollBar.GetComponent<UIScrollView>().UpdatePosition();

        this.diamondScrollBar.GetComponent<UIScrollBar>().value = 0.0f;
        this.diamondScrollBar.GetComponent<UIScrollView>().UpdatePosition();

        this.energyScrollBar.GetComponent<UIScrollBar>().value = 0.0f;
        this.energyScrollBar.GetComponent<UIScrollView>().UpdatePosition();

    }

    /// <summary>
    /// Adds one thumbnail per purchase object under parent, each initialised with its object. The
    /// parent's parent must carry UIPanel, UIScrollBar, UIScrollView and SpringPanel. The panel and
    /// scroll bar are off while children are added, and enabling the grid lays them out. Existing
    /// children are not removed.
    /// </summary>
    private void DrawThumb(List<InAppPurchaseObject> objList, GameObject parent)
    {
        GameObject prefab = Resources.Load("Prefabs/InAppPurchaseThumb") as GameObject;

        UIPanel panel = parent.transform.parent.GetComponent<UIPanel>();

        panel.enabled = false;
        parent.transform.parent.GetComponent<UIScrollBar>().enabled = false;

        foreach (InAppPurchaseObject inAppObj in objList)
        {
            GameObject thumb = MonoSingleton<GameObjectUtil>.Instance.AddChild(parent, prefab);
            thumb.GetComponent<InAppPurchaseThumb>().Init(inAppObj);
        }

        parent.GetComponent<UIGrid>().enabled = true;
        // StartCoroutine runs WaitUpdateUI up to its first yield at once, before the panel is
        // re-enabled on the next line; the scroll bar stays off until the end of the frame.
        StartCoroutine(this.WaitUpdateUI(parent.transform.parent));
        panel.enabled = true;
    }

    /// <summary>
    /// Pins the spring target to the current position and zeroes the scroll values. After the frame
    /// is drawn, it turns the scroll bar and spring back on and refreshes the view position.
    /// </summary>
    private IEnumerator WaitUpdateUI( Transform objTransform)
    {
        UIScrollBar scrollBar = objTransform.GetComponent<UIScrollBar>();
        objTransform.GetComponent<SpringPanel>().target = objTransform.localPosition;
        scrollBar.value = 0.0f;
        scrollBar.scrollValue = 0.0f;
        scrollBar.sliderValue = 1.0f;

        yield return new WaitForEndOfFrame();

        objTransform.GetComponent<UIScrollBar>().enabled = true;
        objTransform.GetComponent<UIScrollView>().UpdatePosition();
        objTransform.GetComponent<SpringPanel>().enabled = true;

        yield return null;
    }

    /// <summary>
    /// Clears the diamond grid before rebuilding it, since DrawThumb only appends.
    /// </summary>
    public void ReCreateDiamondThumb()
    {
        this.DestoryChild(this.diamondGrid);
        this.CreateDiamondThumb();
    }

    private void DestoryChild(GameObject parent)
    {
        UIGrid grid = parent.GetComponent<UIGrid>();
        // Always removes child 0. The loop ends because NGUITools.Destroy detaches each child from
        // its parent at once, which shrinks the list.
        while (grid.GetChildList().Count > 0)
        {
            NGUITools.Destroy(grid.GetChild(0).gameObject);
        }
    }

    #endregion

    #region SetMethods
    public void SetShowHomeButton(bool showHomeButton)
    {
        // The flag is stored even when no home button is assigned.
        this.isActiveHomeButton = showHomeButton;
        if ( this.homeButton.IsNotNull())
        {
            this.homeButton.gameObject.SetActive(showHomeButton);
        }
    }

    public void SetShowBackButton(bool showBackButton)
    {
        this.backButton.gameObject.SetActive(showBackButton);
    }

    public void ActiveButton()
    {
        // Re-applies the stored title-bar flag; SetActivePanel calls this when purchase panels
        // close.
        this.ActiveTitleBar(this.isActiveTitleBar);
    }

    public void ActiveTitleBar( bool isActive)
    {
        this.isActiveTitleBar = isActive;
        if ( this.titleBar.IsNotNull())
        {
            this.titleBar.SetActive(isActive);
        }
        
    }

    public void SetLevelLabel( int level)
    {
        if ( this.levelLabel.IsNotNull())
        {
            this.levelLabel.text = level.ToString();
        }
    }

    public void SetEnergyLabel( int energy, int maxEnergy)
    {
        if ( this.energyLabel.IsNotNull())
        {
            // "#,##0" groups thousands, so 1200 and 1500 give "1,200/1,500"; the separator follows
            // the current culture.
            this.energyLabel.text = energy.ToString("#,##0") + "/" + maxEnergy.ToString("#,##0");
        }
    }

    public void SetDiamondLabel(int diamond)
    {
        if ( this.diamondLabel.IsNotNull())
        {
            this.diamondLabel.text = diamond.ToString("#,##0");
        }
    }

    public void SetCoinLabel(int coin)
    {
        if ( this.coinLabel.IsNotNull())
        {
            this.coinLabel.text =  coin.ToString("#,##0");
        }
    }

    public void SetTitleLabel(string title)
    {
        if ( this.titleLabel.IsNotNull())
        {
            this.titleLabel.text = title;
        }
    }

    public void SetTitleLabelAlignment( NGUIText.Alignment align)
    {
        this.titleLabelAlignment = align;
        if ( this.titleLabel.IsNotNull())
        {
            this.titleLabel.alignment = align;
        }
    }
    #endregion

    #region  AddOnClickToButton
    public void AddOnClickToBackButton(UIEventListener.VoidDelegate onClickEvent)
    {
        this.AddOnClickEvent(this.backButton, onClickEvent);
    }

    public void AddOnClickToHomeButton(UIEventListener.VoidDelegate onClickEvent)
    {
        this.AddOnClickEvent(this.homeButton, onClickEvent);
    }

    public void AddAndResetOnClickToBackButton(UIEventListener.VoidDelegate onClickEvent)
    {
        // Clearing removes every handler, so onClickEvent and the default handler replace anything
        // added to the back button earlier.
        this.ClearOnClickEvent(backButton);
        this.AddDefaultOnClickEvent(this.backButton);
        this.AddOnClickEvent(this.backButton, onClickEvent);
    }

    public void AddOnClickToPurchaseBackButton(UIEventListener.VoidDelegate onClickEvent)
    {
        this.AddOnClickEvent(this.purchaseBackButton, onClickEvent);
    }

    public void AddOnClickToOpenPurchasePanelButton(UIEventListener.VoidDelegate onClickEvent)
    {
        // Each add button gets onClickEvent beside the default handler. Because += is used, a
        // repeat call registers it again and it then runs once per registration.
        this.AddOnClickEvent(this.addEnergyButton, onClickEvent);
        this.AddOnClickEvent(this.addDiamondButton, onClickEvent);
        this.AddOnClickEvent(this.addCoinButton, onClickEvent);
    }

    public void AddAndResetOnClickToPurchaseBackButton(UIEventListener.VoidDelegate onClickEvent)
    {
        this.ClearOnClickEvent(this.purchaseBackButton);
        this.AddDefaultOnClickEvent(this.purchaseBackButton);
        this.AddOnClickEvent(this.purchaseBackButton, onClickEvent);
    }

    public void ClearBackButtonDelegate()
    {
        this.ClearOnClickEvent(backButton);
    }
    #endregion

    #region AddOnClickEvent
    //-----------------------------------
    // AddOnClickEvent
    //-----------------------------------

    public void UpdateStatusBarFromPlayer()
    {
        // Reads energy, max energy, coins and diamonds from the player; the level label is set
        // only in Init.
        this.SetEnergyLabel((int)Main.GameManager.player.energy.value, Main.GameManager.player.baseLevelStatus.maxEnergy);
        this.SetCoinLabel((int)Main.GameManager.player.playerCoin);
        this.SetDiamondLabel((int)Main.GameManager.player.playerDiamond);
    }

    private void ClearOnClickEvent(UIButton button)
    {
        if (button.IsNotNull())
        {
            UIEventListener.Get(button.gameObject).onClick = null;

        }
    }

    private void AddDefaultOnClickEvent(UIButton button)
    {
        if (button.IsNotNull())
        {
            UIEventListener.Get(button.gameObject).onClick += this.OnClickButton;
        }
    }

    private void AddOnClickEvent(UIButton button, UIEventListener.VoidDelegate onClickEvent)
    {
        if (button.IsNotNull())
        {
            UIEventListener.Get(button.gameObject).onClick += onClickEvent;
        }
    }

    private void OnClickButton(GameObject button)
    {
        // Routes by GameObject name, so the scene's button names must match these strings. Any
        // other name, including SettingsButton and StatusButton, does nothing.
        switch (button.name)
        {
            case "AddCoinButton":
                this.SetActivePanel(PurchasePanelType.Coin);
                break;

            case "AddDiamondButton":
                this.SetActivePanel(PurchasePanelType.Diamond);
                break;

            case "AddEnergyButton":
                this.SetActivePanel(PurchasePanelType.Energy);
                break;

            case "PurchaseBackButton":
                this.SetActivePanel(PurchasePanelType.None);
                break;

            case "SettingsButton":
                break;

            case "StatusButton":
                break;

        }
    }

    public void OpenPanel(PurchasePanelType type)
    {
        // Invokes the add button's whole click delegate, so handlers added through
        // AddOnClickToOpenPurchasePanelButton run too; None matches no case and does nothing.
        switch (type)
        {
            case PurchasePanelType.Coin:
                UIEventListener.Get(this.addCoinButton.gameObject).onClick(this.addCoinButton.gameObject);
                break;
            case PurchasePanelType.Diamond:
                UIEventListener.Get(this.addDiamondButton.gameObject).onClick(this.addDiamondButton.gameObject);
                break;
            case PurchasePanelType.Energy:
                UIEventListener.Get(this.addEnergyButton.gameObject).onClick(this.addEnergyButton.gameObject);
                break;
        }
    }

    private void SetActivePanel(PurchasePanelType type)
    {
        // Labels are refreshed from the player first. Opening a panel hides the title bar directly
        // without touching isActiveTitleBar, so None can restore the earlier state through
        // ActiveButton.
        this.UpdateStatusBarFromPlayer();
        switch (type)
        {
            case PurchasePanelType.None:
                this.purchaseTitleBarPanel.SetActive(false);
                this.coinPanel.SetActive(false);
                this.diamondPanel.SetActive(false);
                this.energyPanel.SetActive(false);
                this.purchaseBg.SetActive(false);
                ActiveButton();
                break;
            case PurchasePanelType.Coin:
                this.titleBar.SetActive(false);
                this.purchaseBg.SetActive(true);
                this.purchaseTitleBarPanel.SetActive(true);
                this.purchaseTitleLabel.text = Localization.Get("in_app_shop_coin");
                this.coinPanel.SetActive(true);
                this.diamondPanel.SetActive(false);
                this.energyPanel.SetActive(false);
                break;
            case PurchasePanelType.Diamond:
                this.titleBar.SetActive(false);
                this.purchaseBg.SetActive(true);
                this.purchaseTitleBarPanel.SetActive(true);
                this.purchaseTitleLabel.text = Localization.Get("in_app_shop_diamond");
                this.coinPanel.SetActive(false);
                this.diamondPanel.SetActive(true);
                this.energyPanel.SetActive(false);
                break;
            case PurchasePanelType.Energy:
                this.titleBar.SetActive(false);
                this.purchaseBg.SetActive(true);
                this.purchaseTitleBarPanel.SetActive(true);
                this.purchaseTitleLabel.text = Localization.Get("in_app_shop_energy");
                this.coinPanel.SetActive(false);
                this.diamondPanel.SetActive(false);
                this.energyPanel.SetActive(true);
                break;
        }
    }
    #endregion

}
