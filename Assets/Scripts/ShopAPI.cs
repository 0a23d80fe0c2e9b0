/// <summary>
/// Entry point for shop requests: each call creates a new method object bound to this component, so
/// requests running at the same time keep separate callbacks.
/// </summary>
public class ShopAPI : MonoSingleton<ShopAPI>
{
    public void Data (ShopType shopTypeRefresh, bool isFreeVungle, ShopMethodData.DataCallback callback)
    {
        ShopMethodData shopData = new ShopMethodData ();
        shopData.monoBehaviour = this;

        shopData.GetData (shopTypeRefresh, isFreeVungle, callback);
    }

    public void ShopPurchase (ShopPurchaseRequire purchaseRequire, ShopMethodPurchase.DataCallback callback)
    {
        new ShopMethodPurchase { monoBehaviour = this }.GetData (purchaseRequire, callback);
    }

    public void SecretUnlock (ShopMethodSecretUnlock.DataCallback callback)
    {
        new ShopMethodSecretUnlock { monoBehaviour = this }.Unlock (callback);
    }

    /// <summary>
    /// Players who have not completed the tutorial use the tutorial variant, whose method name ends
    /// in .tutorial; both send the same form and use the same callback.
    /// </summary>
    public void GachaPurchase (GachaPurchaseRequire purchaseRequire, GachaMethodPurchase.DataCallback callback)
    {
        (Main.GameManager.player.isTutorialComplete ? new GachaMethodPurchase { monoBehaviour = this } : new GachaMethodPurchaseTutorial { monoBehaviour = this }).GetPurchaseData (purchaseRequire, callback);
    }
}
