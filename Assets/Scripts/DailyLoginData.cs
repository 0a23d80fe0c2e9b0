/// <summary>
/// Holds a day of the month and its Reward, both set once by the constructor.
/// </summary>
public class DailyLoginData
{
	public DailyLoginData(int dayOfMonth, Reward reward)
	{
		this.dayOfMonth = dayOfMonth;
		this.reward = reward;
	}

	public int dayOfMonth { get; private set; }
	public Reward reward { get; private set; }
}
