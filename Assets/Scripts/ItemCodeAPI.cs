/// <summary>
/// Request and result holders for redeeming an item code, and the singleton that starts each redeem
/// on itself.
/// </summary>
public class ItemCodeRedeemData
{
	public InboxData inbox;
}

public class ItemCodeRedeemRequire
{
	public string itemCode;
}

public class ItemCodeAPI : MonoSingleton<ItemCodeAPI>
{
	public void Redeem(ItemCodeRedeemRequire require, ItemCodeMethodRedeem.RedeemCallback callback)
	{
		new ItemCodeMethodRedeem {
			monoBehaviour = this
		}.Redeem(require, callback);
	}
}
