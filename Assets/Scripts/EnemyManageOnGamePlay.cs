/*
 * Keeps the queue of enemies for a stage and spawns them one at a time under the EnemyNode scene
 * object. The list is copied on construction. SpawnNextEnemy takes the head of the list,
 * instantiates the Monster prefab for it, then drops it. enemyTurnBuff grows by a fixed rate at
 * each end turn once isFirstAttacked is true, and returns to 100 with each spawn.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class EnemyManageOnGamePlay {
	
	public readonly int MAX_ENEMY;	
	public GameObject monsterPrefab;	
	public GameObject enemyNode;
	public int wave = 0;
	public int enemyTurnBuff;
	public bool isFirstAttacked;
    public List<Enemy> enemyList;

    public EnemyManageOnGamePlay(int maxEnemy, List<Enemy> enemy)
    {
		MAX_ENEMY = maxEnemy;
        monsterPrefab = (GameObject)Resources.Load("Prefabs/Monster", typeof(GameObject));
		enemyNode = GameObject.Find("EnemyNode");
		SetEnemyOnList(enemy);
	}

    public void SetEnemyOnList(List<Enemy> enemyList)
    {
        this.enemyList = new List<Enemy>();
        enemyList.ForEach((e) =>
        {
            // In BossNest the given Enemy objects are reused; elsewhere each is deep-cloned, so
            // changes to spawned enemies leave the caller's list untouched.
            var newOne = (Main.GameManager.gameScence.stageChoose.regionName == RegionName.BossNest ? e : e.DeepClone());
            this.enemyList.Add(newOne);
        });

        MonoInstance<GamePlayController>.Instance.manageUI.SetEnemyWaveCount(this.enemyList.Count - MAX_ENEMY, MAX_ENEMY);
    }

    public void SpawnNextEnemy()
    {
		Enemy spawnEnemy = GetNextEnemy ();		
		wave++;
		MonoInstance<GamePlayController>.Instance.manageUI.SetEnemyWaveCount (wave, MAX_ENEMY);		
		GameObject monsterContainer = MonoSingleton<GameObjectUtil>.Instance.AddChild(enemyNode, monsterPrefab);
		GameObject monsterObject = MonoSingleton<GameObjectUtil>.Instance.FindChildGameObject(monsterContainer, "Monster");
        MonsterCharacter monster = monsterObject.GetComponent<MonsterCharacter>();
        monster.Init(spawnEnemy);
		monsterObject.transform.position = enemyNode.transform.position;
			
		//Remove current enemy
		enemyList.RemoveAt(0);
        ResetMonster();
    }

    public void ResetMonster()
    {
		enemyTurnBuff = 100;
		isFirstAttacked = false;
	}

    public void BuffEnemyAtEndTurn()
    {
		if (isFirstAttacked) {
			enemyTurnBuff += PGConstants.GAMEPLAY_ENEMY_GROWTH_RATE;
		}
	}

    public Enemy GetNextEnemy()
    {
		Enemy nextEnemy = null;
		if (enemyList.IsNotNull () && enemyList.Count > 0) {
			nextEnemy = enemyList.First();
		}
		return nextEnemy;
	}

}
