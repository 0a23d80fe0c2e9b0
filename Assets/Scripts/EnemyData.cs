/*
 * Static enemy definition that lists its per-level stats; battle code asks GetEnemyLevel for the
 * stats of one level.
 */
using System;
using System.Collections.Generic;

public class EnemyData
{
	public List<EnemyLevel> enemyLevelList = new List<EnemyLevel>();

	public EnemyData(int id, string name, string path, int assetBundlePathID, ElementType element, List<EnemyLevel> enemyLevelList)
	{
		this.id = id;
		this.name = name;
		this.path = path;
        this.assetBundlePathID = assetBundlePathID;
		// A path of "Slime" gives the linkage name "monster_slime".
		this.linkageName = "monster_" + path.ToLower();
		this.element = element;
		this.enemyLevelList = enemyLevelList;
	}

	public int id { get; private set; }
	public int type { get; private set; }
	public ElementType element { get; private set; }
	public string name { get; private set; }
	public string path { get; private set; }
    public int assetBundlePathID { get; private set; }
	public string linkageName { get; private set; }

	//for battle scene
	public EnemyLevel GetEnemyLevel(int level)
	{
		EnemyLevel foundLevel = enemyLevelList.Find((EnemyLevel enemyLevel) =>
                                                         {
			return (int)enemyLevel.level == level;
		});

		if (foundLevel.IsNotNull())
			return foundLevel;

		throw new KeyNotFoundException("Get enemyLevel not found level: " + level + " at id: " +id + ".");
	}
}
