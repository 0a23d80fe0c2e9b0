/*
 * Each frame, writes the remaining refresh time of the travel or secret shop, chosen by shopType,
 * into the UILabel on the same object.
 */
using UnityEngine;

public class ShopRefreshTimer : MonoBehaviour
{
	public enum ShopTimeType
	{
		Travel,
		Secret
	}

	public ShopTimeType shopType;
    UILabel label;

    void Start()
    {
        label   =   gameObject.GetComponent<UILabel>();
    }

	void Update()
	{
		var time        =   shopType == ShopTimeType.Travel ? Main.PG_TimeManager.travelShopTimeModel.remainingTime : Main.PG_TimeManager.secretShopTimeModel.remainingTime;
		label.text      =   time.ToShortDateTime();
	}
}
