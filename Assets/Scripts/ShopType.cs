/// <summary>
/// Shop kinds; None is zero and so the enum's default.
/// </summary>
public enum ShopType
{
	None = 0,
	Travel = 1,
	Secret = 2,
	Gacha = 3
}
