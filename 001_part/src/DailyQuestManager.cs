using UnityEngine;

public class DailyQuestManager : MonoBehaviour
{
	public DailyQuestsModelContainer modelContainer = Singleton<DailyQuestsModelContainer>.Instance;
}
