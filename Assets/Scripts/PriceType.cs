/// <summary>
/// The currency a price is paid in: coins (0) or diamonds (1).
/// </summary>
public enum PriceType
{
	Coin = 0,
	Diamond = 1
}
