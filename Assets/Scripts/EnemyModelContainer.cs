/*
 * Keeps enemy definitions as a singleton list plus an index by ID, and builds battle Enemy
 * instances from them. SetEnemyListData or Clear must run before CreateStageEnemyFromID. That
 * method validates the list and the ID, gets the per-level stats, and derives both asset paths
 * from the linkage name.
 */
using System;
using System.Collections.Generic;

public class EnemyModelContainer : Singleton<EnemyModelContainer> {

    public List<EnemyData> enemyDataList { get; private set; }
    public Dictionary<int, EnemyData> enemyDataDict { get; private set; }

    /////////////////////////////////////define////////////////////////////////////////////

    public EnemyModelContainer() { }

    /////////////////////////////////////methods///////////////////////////////////////////

    public void Clear() {
        SetEnemyListData(new List<EnemyData>());
    }

    public void SetEnemyListData(List<EnemyData> enemyList) {
        enemyDataList = enemyList;
        enemyDataDict = new Dictionary<int, EnemyData>();

        // Dictionary.Add throws on a duplicate id; by then enemyDataList is already replaced and
        // the index is only partly built.
        enemyDataList.ForEach(
            enemyData => {
                enemyDataDict.Add(enemyData.id, enemyData);
            }
        );
    }

    /// <summary>從怪物ID創造棋盤上寄生在地格根部的第一層敵人</summary>
    public Enemy CreateStageEnemyFromID(int enemyID, int level, EnemyType type, int index) {
        try {
            ValidateEnemyDataListIsNull();
            ValidateFoundEnemyData(enemyID);

            EnemyData enemyData = enemyDataDict[enemyID];
            EnemyLevel enemyLevel = enemyData.GetEnemyLevel(level);
            string linkageName = enemyData.linkageName;
            // For linkageName X the paths become Monster/X/ for the bundle and Monster/X/X for the
            // resource linkage.
            string assetBundlePath = "Monster/" + linkageName + "/";
            string resLinkagePath = "Monster/" + linkageName + "/" + linkageName;

            Enemy enemy = new Enemy(enemyData.id, enemyData.name, enemyData.path, level, type, enemyData.element, resLinkagePath, assetBundlePath, linkageName, enemyLevel, index, enemyData.assetBundlePathID);

            return enemy;
        } catch (Exception ex) {
            // Rethrows whatever the validations, level lookup or constructor raised.
            throw ex;
        }
    }

    public void ValidateEnemyDataListIsNull() {
        // Throws if neither SetEnemyListData nor Clear has run yet.
        if (enemyDataList.IsNull()) {
            throw new NullReferenceException("EnemyDataList is Null");
        }
    }

    public void ValidateFoundEnemyData(int enemyID) {
        if (!enemyDataDict.ContainsKey(enemyID)) {
            string errorMessage = " Not found " + enemyID + " in enemyDataDict.";
            throw new KeyNotFoundException(errorMessage);
        }
    }
}
