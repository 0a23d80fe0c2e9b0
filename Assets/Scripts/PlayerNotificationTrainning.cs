
/// <summary>
/// Carries one new-training flag; the empty constructor leaves it false.
/// </summary>
public class PlayerNotificationTrainning
{
	public bool newTraining;

	public PlayerNotificationTrainning()
	{
	}

	public PlayerNotificationTrainning(bool newTraining)
	{
		this.newTraining = newTraining;
	}
}
