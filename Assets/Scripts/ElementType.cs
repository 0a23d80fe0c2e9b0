/// <summary>
/// Element kinds stored by number; the sourceType and targetType values of the element table map
/// onto them.
/// </summary>
public enum ElementType
{
	None = 0,
	Fire = 1,
	Electric = 2,
	Water = 3,
	Ground = 4,
	Normal = 5
}
