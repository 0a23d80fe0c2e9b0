/// <summary>
/// A tutorial's kind, one of two values: Force or Freedom.
/// </summary>
public enum TutorialType
{
	Force,
	Freedom
}
