/*
 * Base data for a playable stage: enemy waves, reward drops, energy cost and exp, with lookups
 * that map ids from the server back to rewards and bonus treasures. StageVisitor objects read a
 * stage through Accept.
 */
using System;
using System.Collections.Generic;
using System.Linq;

public abstract class Stage : ICloneable
{
    public RegionName regionName { get; set; }
    public string stageName { get; set; }
    public string description { get; set; }
    public int exp { get; set; }
    public int energyUse { get; set; }
    public List<Enemy> enemyList { get; set; }
    public List<StageRewardDrop> stageRewardDropList { get; set; }

    /// <summary>
    /// There is one wave per enemy entry, so wave always equals enemyList's count.
    /// </summary>
    public int wave { get { return enemyList.Count; } }

    protected Stage() { }

    public Enemy GetBoss()
    {
        // Expects a Boss-typed enemy in the list; the first one found is returned through its own
        // Clone.
        return (Enemy)enemyList.Find((Enemy enemy) => enemy.type == EnemyType.Boss).Clone();
    }

    /// <summary>
    /// This method return copied item's object.
    /// </summary>
    public object Clone()
    {
        // This is a shallow copy, so the clone shares enemyList and stageRewardDropList with the
        // original.
        return this.MemberwiseClone();
    }

    public void Accept(StageVisitor stageVisitor)
    {
        stageVisitor.Visit(this);
    }

    public List<Reward> GetRewardsByItemIDs(List<int> itemIDs)
    {
        List<Reward> rewards = new List<Reward>();
        // Results follow the order of itemIDs, and every matching drop is added: ids [3, 3] with
        // one drop of id 3 give two rewards, while unmatched ids add nothing.
        itemIDs.ForEach((int itemID) =>
        {
            stageRewardDropList.ForEach((StageRewardDrop stageRewardDrop) =>
            {
                if (stageRewardDrop.id == itemID)
                {
                    rewards.Add(stageRewardDrop.reward);
                }
            });
        });
        return rewards;
    }

    public Bonus GetBonusByStageBonusTreasureID(int enemyIndex, int stageBonusTreasureID)
    {
        Bonus bonusTreasure = null;
        // If several enemies share enemyIndex, only the last one's lookup is kept; no matching
        // enemy or treasure leaves null, which leads to the KeyNotFoundException.
        foreach (Enemy matchedEnemy in enemyList.Where((Enemy enemy) => enemy.index == enemyIndex))
        {
            bonusTreasure = matchedEnemy.bonusTreasureList.Find((Bonus treasure) => treasure.id == stageBonusTreasureID);
        }
        if (bonusTreasure.IsNull())
        {
            throw new KeyNotFoundException("Not found stageBonusTreasureID: " + stageBonusTreasureID + " in enemy");
        }
        return bonusTreasure;
    }
}
