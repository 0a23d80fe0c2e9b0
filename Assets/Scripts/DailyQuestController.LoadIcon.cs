/*
 * A coroutine that downloads each daily quest's icon in turn and waits for one download to finish
 * before starting the next. It keeps the texture under the quest's id only when there was no error
 * and the texture passes TextureIsNotQuestionMark.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public partial class DailyQuestController {

	public Dictionary<int, Texture> dailyQuestIcons = new Dictionary<int, Texture>();

	private IEnumerator LoadDailyQuestIcon () {
		foreach (DailyQuestData dailyQuest in Singleton<DailyQuestsModelContainer>.Instance.dailyQuestList) {
			WWW www = new WWW(dailyQuest.iconUrl);
			yield return www;
			if (string.IsNullOrEmpty(www.error) && TextureIsNotQuestionMark(www.texture)) {
				dailyQuestIcons[dailyQuest.id] = www.texture;
			}
		}
	}
}
