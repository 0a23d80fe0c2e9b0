/// <summary>
/// Purchase result and request holders for the max wallet, plus the singleton that runs each
/// purchase as a fresh method object on itself.
/// </summary>
public class MaxWalletPurchaseData
{
    public int playerDiamond;
    public int playerCoin;
    public int playerMaxWallet;
}

public class MaxWalletPurchaseRequest
{
    public int value;
}

public class MaxWalletAPI : MonoSingleton<MaxWalletAPI>
{
    public void MaxWalletPurchase(MaxWalletPurchaseRequest requestData, MaxWalletMethodPurchase.DataCallback callback)
    {
        new MaxWalletMethodPurchase { monoBehaviour = this }.Purchase(requestData, callback);
    }
}
