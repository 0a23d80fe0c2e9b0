// Clears each kind's pending notification when the game starts; the game schedules it again when its timer starts.
public class NotificationClass
{
	public void EnergyNoti()
	{
		Cancel(LocalnotificationManager.NotificationType.Energy);
	}

	public void MagicGachaNoti()
	{
		Cancel(LocalnotificationManager.NotificationType.MagicGacha);
	}

	public void GoldGachaNoti()
	{
		Cancel(LocalnotificationManager.NotificationType.GoldGacha);
	}

	public void DailyDungeonNoti()
	{
		Cancel(LocalnotificationManager.NotificationType.DailyDungeon);
	}

	public void TrainingNoti()
	{
		// Relies on Training_Attack through Training_Crit being consecutive in the enum; a
		// training type declared outside that range is never cancelled.
		for (var type = LocalnotificationManager.NotificationType.Training_Attack; type <= LocalnotificationManager.NotificationType.Training_Crit; type++)
		{
			Cancel(type);
		}
	}

	private void Cancel(LocalnotificationManager.NotificationType type)
	{
		// The notification id is the enum's integer value.
		LocalNotification.CancelNotification((int)type);
	}
}
