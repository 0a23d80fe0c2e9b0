/*
 * Sorts unclaimed quests before claimed ones, then successful before unsuccessful, then by
 * ascending id. For example, an unclaimed successful quest with id 5 comes before an unclaimed
 * unsuccessful one with id 2.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PlayerDailyQuestComparer : IComparer<PlayerDailyQuest>
{
	public int Compare(PlayerDailyQuest x, PlayerDailyQuest y)
	{
		//uncompleted
		if (!x.isClaim && y.isClaim)
		{
			return -1;
		}

		//completed
		if (x.isClaim && !y.isClaim)
		{
			return 1;
		} 

		if (x.isSuccess && !y.isSuccess) {
			return -1;
		}

		if (!x.isSuccess && y.isSuccess) {
			return 1;
		}

		if(x.id < y.id) {
			return -1;
		}else if(x.id > y.id) {
			return 1;
		}

		return 0;
	}
}
