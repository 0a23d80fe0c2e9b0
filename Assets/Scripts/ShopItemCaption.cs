/*
 * Keeps one item's inventory data and shows it in the shared item popup, either when the object is
 * clicked after Init or at once through Show.
 */
using UnityEngine;

public class ShopItemCaption : MonoBehaviour
{
    public ItemInventory myitemData;

    public void Init(ItemInventory initedItem)
    {
        this.myitemData     =   initedItem;
        UIEventListener.Get(this.gameObject).onClick     +=  ShowThumbInfo;
    }

    void ShowThumbInfo(GameObject go)
    {
        MonoInstance<AllItemPopupController>.Instance.Show(myitemData);
    }

    public void Show(ItemInventory initedItem)
    {
        this.myitemData     =   initedItem;
        ShowThumbInfo(null);
    }
}
