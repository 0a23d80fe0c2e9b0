/// <summary>
/// Each Increase starts a fresh EnergyMethodIncrease whose request runs on this component.
/// </summary>
public class EnergyAPI : MonoSingleton<EnergyAPI>
{
	public void Increase(EnergyMethodIncrease.IncreaseCallback callback)
	{
		new EnergyMethodIncrease { monoBehaviour = this }.Increase(callback);
	}
}
