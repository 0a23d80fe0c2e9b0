/*
 * Draws one shop's item list into a grid, one thumbnail per frame, hiding the scroll panel and
 * showing a spinner until the list is laid out. It also manages the ad button: when an ad
 * finishes, ShopController refetches this shop with the ad flag. The tick handler's cooldown value
 * sets whether the button is active and what the countdown label says. Purchases go to the shop
 * API, and the player and status bar update before the caller's callback runs.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

public class ShopPanel : MonoBehaviour, IVungleButton
{
    /// <summary>
    /// Decides which shop AdsWatch refetches and which analytics action a purchase sends.
    /// </summary>
    public          ShopType                shoptype;
    public          GameObject              adsButton;
    public          GameObject              itemPrefab;
    public          GameObject              gridd;
    GameObject                              panel;
    public          MiniLoading             loadd;
    public          TimeSpan                vungleTimeSpan;
    public          UILabel                 countdownLabel;

    /// <summary>
    /// The list most recently passed to Draw.
    /// </summary>
    List<ShopTravelSecretData>              mylist;

    /*  VUNGLE INTERFACE        DO NOT DELETE       */
    public void OnVungleComplete()
    {
        // When an ad finishes, asks the controller to refetch this panel's shop with the ad flag
        // set.
        MonoInstance<ShopController>.Instance.AdsWatch(shoptype);
    }

    public void OnVungleFail()
    {
        AlertDialog.ShowCautionPopup(Localization.Get("vungle_error"), string.Empty);
    }

    // Vungle API
    void SetAdsButton()
    {
        // The button is shown only when an ad is available. In that case this panel becomes the
        // receiver of ad callbacks, so the panel drawn last gets them, and the button's click
        // handler is replaced, not stacked.
        bool    isAdsExists     =   false;
        isAdsExists             =   MonoSingleton<JallalixVungleManager>.Instance.CheckAdsStatus();
        this.adsButton.SetActive(isAdsExists);                                                          // Show ads button if TRUE, else, do not
        if (isAdsExists)
        {
            MonoSingleton<JallalixVungleManager>.Instance.instance     =   this;
            UIEventListener.Get(this.adsButton).onClick             =   delegate (GameObject x)
            {
                MonoSingleton<JallalixVungleManager>.Instance.PlayAds();
            };
        }
    }
    /* -------------------------------------------- */

    public void Init(List<ShopTravelSecretData> itemList)
    {
        StartCoroutine(Draw(itemList));
    }

    /// <summary>
    /// Clears the grid and stores the list, then disables the UIPanel so items are not rendered
    /// while they are laid out. One thumbnail is added per frame, and the grid is re-enabled each
    /// time so it repositions. The scroll view is reset, followed by a 0.1 s wait before the panel
    /// and spinner are restored. For example, five items take five frames plus 0.1 s. AfterLoadItem
    /// calls Init only with non-empty lists.
    /// </summary>
    IEnumerator Draw    (List<ShopTravelSecretData> itemList)
    {
        // Set Vungle button here!!
        this.SetAdsButton();
        MonoSingleton<GameObjectUtil>.Instance.DestroyAllChildren(this.gridd);
        if (mylist.IsNotNull())
        {
            mylist.Clear();
        }
        mylist                  =    itemList;
        panel                   =    MonoSingleton<GameObjectUtil>.Instance.FindChildGameObject(this.gameObject, "ShopScrollView");       // UIPanel
        panel.GetComponent<UIPanel>().enabled                        =    false;
        loadd.StartLoad();
        foreach (var myItem in mylist)
        {
            GameObject          itemThumb       =   MonoSingleton<GameObjectUtil>.Instance.AddChild(this.gridd, this.itemPrefab);
            TravelSecretThumb   thumb           =   itemThumb.GetComponent<TravelSecretThumb>();
            thumb.Init(myItem, this);
            this.gridd.GetComponent<UIGrid>().enabled   =   true;
            yield return new WaitForEndOfFrame();
        }
        panel.GetComponent<UIScrollView>().ResetPosition();
        yield return new WaitForSeconds(0.1f);
        panel.GetComponent<UIPanel>().enabled                        =    true;
        loadd.StopLoad();
    }

    public void UpdateTimeSpan(DateTime cdTime, DateTime currentTime)
    {
        // A negative or zero span means the cooldown is over. At 30 s remaining, the button is
        // grey and has no collider.
        vungleTimeSpan      =   cdTime - currentTime;
        bool isActive       =   vungleTimeSpan.TotalSeconds <= 0;
        SetVungleButtonActvie(isActive);
        SetCoolDownLabel();
    }

    /*
     *  turns off/on video, image button
     */
    public void SetVungleButtonActvie(bool isActive)
    {
        // Disabling the collider stops clicks, and the grey tint shows that state.
        adsButton.GetComponent<BoxCollider>().enabled = isActive;
        adsButton.GetComponent<UI2DSprite>().color    = isActive ? Color.white : Color.gray;
    }

    public void SetCoolDownLabel()
    {
        // A zero or negative span shows the localized free text; a positive span is formatted with
        // ToShortDateTime.
        if (vungleTimeSpan.TotalSeconds <= 0)
        {
            countdownLabel.text         =   Localization.Get("shop_free");
        }
        else
        {
            if (vungleTimeSpan == TimeSpan.Zero)
            {
                countdownLabel.text     =   string.Empty;
            }
            else
            {
                countdownLabel.text     =   vungleTimeSpan.ToShortDateTime();
            }
        }
    }

    // from API
    public void GetItemFromServerAndManagePlayer(ShopTravelSecretData buyItem, Action callback)
    {
        ShopPurchaseRequire     require         =   new ShopPurchaseRequire();
        APILoadingDialog        loadApi         =   new APILoadingDialog();
        require.shopItemID                      =   buyItem.id;
        string                  analyticLabel   =   string.Empty;

		if(buyItem.item.inventoryType == InventoryType.Equipment){
			var equip = buyItem.item as EquipmentInventory;
			analyticLabel = " LV."+equip.level;
		}
        loadApi.StartAPILoading();
        MonoSingleton<ShopAPI>.Instance.ShopPurchase(require, delegate(int code, string message, ShopPurchaseData purchaseData)
        {
			// Analytics
			if (this.shoptype == ShopType.Travel)
			{
				/* ANALYTICS */
				Main.AnalyticManager.Send(AnalyticCategory.Shop, AnalyticAction.Traveler, buyItem.item.refId + " (" + buyItem.item.name + analyticLabel + ")");
			}
			else if (this.shoptype == ShopType.Secret)
			{
				/* ANALYTICS */
				Main.AnalyticManager.Send(AnalyticCategory.Shop, AnalyticAction.Secret, buyItem.item.refId + " (" + buyItem.item.name + analyticLabel + ")");
			}

            loadApi.StopAPILoading();
            if (API_Code.CodeIsSuccess(code)) 
            {
                UpdateItemResultToPlayer(purchaseData);
                MonoInstance<StatusBar>.Instance.UpdateStatusBarFromPlayer();
                callback();
            }
            else 
            {
                AlertDialog.AnimateFinishedDelegate     retryButtonAction   =   delegate 
    			{
    				GetItemFromServerAndManagePlayer(buyItem, callback);
    			};

                Action                                  handleFunc          =   delegate
    			{
    				APIAlertDialog.ShowWithConfirmButtonAction(code, message, retryButtonAction);
    			};

    			var result                                                      =   MonoSingleton<CheckDefaultAPIHelper>.Instance.CheckAndHandleDefaultSyncAPICode(code, message, handleFunc);
    			if (!result)
    				APIAlertDialog.ShowWithYesNoButtonAction(code, message, retryButtonAction);
            }
        });
    }

    void UpdateItemResultToPlayer(ShopPurchaseData purchaseData)
    {
        Main.GameManager.player.UpdatePlayer(purchaseData);
    }

}
