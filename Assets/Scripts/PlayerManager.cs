/*
 * Looks up the level entry whose level number matches and returns the first match, or null when
 * the list is null, empty or has no match.
 */
using System.Collections.Generic;
using UnityEngine;

public class PlayerManager : MonoBehaviour 
{
	public List<PlayerLevel> levelList;

    public PlayerLevel GetPlayerLevelStatus(int level)
    {

        if (levelList.IsNull() || levelList.Count == 0)
        {
            return null;
        }

        foreach(var item in levelList)
        {
            if(item.level == level)
            {
                return item;
            }
        }
        return null;
    }
}
