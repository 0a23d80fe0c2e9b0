/// <summary>
/// The gacha kinds a GachaButton can draw, numbered 0 to 3.
/// </summary>
public enum GachaType
{
	Magic = 0,
	Gold = 1,
	Guardian = 2,
	Mystic = 3
}
