using UnityEngine;

// A gacha draw button of the shop: which gacha it draws and how many at once.
public class GachaButton : MonoBehaviour
{
	public GachaType gachaType;
	/// <summary>
	/// Number of draws at once. Free draws apply only when this is 1.
	/// </summary>
	public int value = 1;
}
