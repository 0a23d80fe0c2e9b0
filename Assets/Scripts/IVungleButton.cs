/// <summary>
/// A button that asked for a rewarded ad, told whether it was watched to the end.
/// </summary>
public interface IVungleButton
{
	void OnVungleComplete();
	void OnVungleFail();
}
