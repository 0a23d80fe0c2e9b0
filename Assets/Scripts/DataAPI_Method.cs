/// <summary>
/// Adds to API_Method an abstract fileName that each subclass must supply.
/// </summary>
public abstract class DataAPI_Method : API_Method
{
	protected abstract string fileName { get; }
}
