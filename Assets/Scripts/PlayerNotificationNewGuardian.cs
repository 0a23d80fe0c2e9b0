
/// <summary>
/// Carries one new-guardian flag; the empty constructor leaves it false.
/// </summary>
public class PlayerNotificationNewGuardian
{		
	public bool newGuardian;

	public PlayerNotificationNewGuardian(bool newGuardian)
	{
		this.newGuardian = newGuardian;
	}

	public PlayerNotificationNewGuardian()
	{
	}
}
