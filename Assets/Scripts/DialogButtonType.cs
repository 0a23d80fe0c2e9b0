/// <summary>
/// The button layouts a dialog can take: a single confirm button, or a yes/no pair.
/// </summary>
public enum DialogButtonType
{
	Confirm,
	YesNo
}
