/// <summary>
/// Values run from 0 to 3 in this order; inserting a value shifts the ones after it.
/// </summary>
public enum Topics
{
	Quest,
	News,
	Boss,
	Special
}
