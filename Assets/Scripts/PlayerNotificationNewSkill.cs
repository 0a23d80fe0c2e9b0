
/// <summary>
/// Carries one new-skill flag; the empty constructor leaves it false.
/// </summary>
public class PlayerNotificationNewSkill{
	public bool newSkill;
	public PlayerNotificationNewSkill(){}
	public PlayerNotificationNewSkill(bool isNewSkill)
	{
		newSkill = isNewSkill;
	}
}
