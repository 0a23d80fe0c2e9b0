/*
 * Shows one shop item and handles buying it. Init fills the labels, stars, price icon, item sprite
 * and category border from the item data, and hooks the buy button to Buy. Buy asks for
 * confirmation and checks the player's coin or diamond balance against the price. It then either
 * shows a shortfall dialog or asks the shop panel to fetch the item, passing ShowSuccessPopup as
 * the completion callback. The success popup in turn gets SetThisThumbToInActive, which dims the
 * thumb and turns off the buy button's collider.
 */
using UnityEngine;
using System.Collections.Generic;

public class TravelSecretThumb : MonoBehaviour
{
    public UI2DSprite border;
    public UI2DSprite itemSprite;
    public UI2DSprite priceTypeSprite;
    public UILabel nameLabel;
    public UILabel costLabel;
    public UILabel buyLabel;

    public GameObject starGrid;
    public GameObject star;

    public GameObject buyButton;

    public ShopTravelSecretData item;

    public ShopPanel shopPanel;

    public void Init ( ShopTravelSecretData myItem , ShopPanel panel )
    {
        shopPanel = panel;
        item = myItem;

        // Items that are already bought are drawn at 30 percent alpha.
        if ( myItem.purchased )
            itemSprite.alpha = 0.3f;
        else
            itemSprite.alpha = 1f;
        
        nameLabel.text = myItem.item.name;

        // Each call adds a handler rather than replacing the existing one.
        UIEventListener.Get( buyButton ).onClick += Buy;

        // The loop starts at 1, so an item with star 3 adds two star copies to the grid.
        for (int i = 1; i < myItem.item.star; i++)
        {
            MonoSingleton<GameObjectUtil>.Instance.AddChild( starGrid , star );
        }

        costLabel.text = myItem.price.ToCurrency();

        // Only Coin and Diamond pick a currency icon; any other price type leaves the sprite as it
        // was.
        switch( myItem.priceType )
        {
            case PriceType.Coin:
                priceTypeSprite.sprite2D = MonoInstance<SpriteSheetUtil>.Instance.GetSpriteByName("icon_expend_gold");
                break;

            case PriceType.Diamond:
                priceTypeSprite.sprite2D = MonoInstance<SpriteSheetUtil>.Instance.GetSpriteByName("icon_expend_gem");
                break;
        }

        itemSprite.sprite2D = myItem.item.GetSprite();

        // Equipment, pet and Etc categories get their own border; other categories keep the
        // current one.
        if( myItem.item.catagory == ItemInventory.Catagory.Weapon || myItem.item.catagory == ItemInventory.Catagory.Helm
          || myItem.item.catagory == ItemInventory.Catagory.Suite || myItem.item.catagory == ItemInventory.Catagory.Shield)
        {
            border.sprite2D = MonoInstance<SpriteSheetUtil>.Instance.GetSpriteByName("panel_equipment");
        }

        if( myItem.item.catagory == ItemInventory.Catagory.Pet)
        {
            border.sprite2D = MonoInstance<SpriteSheetUtil>.Instance.GetSpriteByName("panel_pet");
        }
        if(myItem.item.catagory == ItemInventory.Catagory.Etc)
        {
            border.sprite2D = MonoInstance<SpriteSheetUtil>.Instance.GetSpriteByName("panel_garbage");
        }

        var cap = border.gameObject.GetComponent<ShopItemCaption>();
        cap.Init(myItem.item);
    }

    public void SetThisThumbToInActive()
    {
        itemSprite.alpha = 0.3f;
        buyButton.GetComponent<BoxCollider>().enabled = false;
        
    }
    
    public void Buy(GameObject selected)
    {
        // Returns without showing a dialog when the data already marks the item as bought.
        if( item.purchased == true )
            return;

        AlertDialog.ShowYesNoPopup( Localization.Get("system_button_caution") , string.Format( Localization.Get("dialog_shop_buy") , item.item.name, item.price.ToCurrency() ) ,
        
            () =>
            {
                switch( item.priceType )
                {
                    case PriceType.Coin:
                      // The shortfall dialog receives the price and the current balance, cast to
                      // int, both formatted as currency.
                      if( Main.GameManager.player.playerCoin < item.price )
                            PurchaseAlertDialog.Show(AlertDialog.DialogType.NoCoin, new List<object> { item.price.ToCurrency(), ((int)Main.GameManager.player.playerCoin).ToCurrency() });
                        else
                            shopPanel.GetItemFromServerAndManagePlayer(item, ShowSuccessPopup);
                        break;

                    case PriceType.Diamond:
                        if( Main.GameManager.player.playerDiamond < item.price )
                            PurchaseAlertDialog.Show(AlertDialog.DialogType.NoDiamond, new List<object> { item.price.ToCurrency(), ((int)Main.GameManager.player.playerDiamond).ToCurrency() });
                        else
                            shopPanel.GetItemFromServerAndManagePlayer(item, ShowSuccessPopup);
                        break;
                }
            }
        );
    }

    void ShowSuccessPopup()
    {
        AlertDialog.ShowSuccessPopup(
                    Localization.Get("dialog_shop_buy_success_title"),
                    string.Format(Localization.Get("dialog_shop_buy_success"), item.item.name), item.item.GetSprite(),
                    SetThisThumbToInActive);
    }
}
