/*
 * Runtime battle enemy, wrapping an EnemyLevel that holds its live hp and turn counters. The
 * constructor copies the level's turn settings into the read-only MAX fields that DecreaseTurn
 * restores from. CheckTurn previews the next countdown for the UI, and DecreaseTurn advances it
 * and switches between normal and skill cycles. DeepClone gives a copy its own EnemyLevel, while
 * Clone shares it.
 */
using UnityEngine;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;

public class Enemy : System.ICloneable
{
    public readonly ObscuredInt MAX_TURN;
    public readonly ObscuredInt MAX_FEQUENCY_SKILL;
    public readonly ObscuredInt MAX_SKILL_TURN;
    //Logic variable
    public ObscuredInt refID;
    public int assetBundlePathID;
    public ObscuredBool beforeSkillTurn = false;
    public ObscuredInt level;
    public string name;
    public string path;
    public ElementType element;
    public string linkageName;
    public ObscuredBool skillNow;
    public readonly string PATH_BYTE;
    public readonly string PATH_TEXTURE;
    public EnemyType type;
    public ObscuredInt stageBonusID;
    public List<BonusCell> bonusCellList;
    public List<Bonus> bonusTreasureList;
    //from monster_data table
    public EnemyLevel enemyLevel;
    public ObscuredInt index;

    /// <summary>
    /// The enemyLevel passed in is stored, not copied, and its maxHp is overwritten with its
    /// current hp.
    /// </summary>
    public Enemy(int refID, string name, string path, int level, EnemyType type,ElementType elementType, string pathByte, string pathTexture, string linkName, EnemyLevel enemyLevel, int index, int assetBundlePathID)
    {
        this.assetBundlePathID = assetBundlePathID;
        this.MAX_SKILL_TURN = enemyLevel.turnToSkill;
        this.MAX_TURN = enemyLevel.turnToAtk;
        this.MAX_FEQUENCY_SKILL = enemyLevel.fequencyTurn;

        this.refID = refID;
        this.PATH_BYTE = pathByte;
        this.PATH_TEXTURE = pathTexture;
        this.element = elementType;
        this.level = level;
        this.type = type;
        this.linkageName = linkName;
        this.name = name;
        this.path = path;
        this.enemyLevel = enemyLevel;
        this.enemyLevel.maxHp = this.enemyLevel.hp;
        this.index = index;

        this.bonusCellList = null;
        this.bonusTreasureList = null;
    }

    public void SetBonus(int stageBonusID, List<BonusCell> bonusCellList = null, List<Bonus> bonusTreasureList = null)
    {
        this.stageBonusID = stageBonusID;
        this.bonusCellList = bonusCellList;
        this.bonusTreasureList = bonusTreasureList;
    }

    public int GetAtkPoint(){
        return this.enemyLevel.atk;
    }

    public int GetHp()
    {
        return this.enemyLevel.hp;
    }

    public int GetMaxHp(){
        return this.enemyLevel.maxHp;
    }

    public void SetHp(int remainHp, int maxHp)
    {
        enemyLevel.hp = remainHp;
        enemyLevel.maxHp = maxHp;
    }

    public int GetTurn()
    {
        return enemyLevel.turnToAtk;
    }

    public void IncressTurn(int turn)
    {
        enemyLevel.turnToAtk += turn;
    }

    //for battle
    public bool CheckTurn()
    {
        bool isCondition = false;
        int enemyTurn = enemyLevel.turnToAtk;
        enemyTurn -= 1;

        MonoInstance<GamePlayController>.Instance.manageUI.SetEnemyTurn(enemyTurn, beforeSkillTurn);
        if (enemyTurn <= 0)
            isCondition = true;
        return isCondition;
    }

    //for battle
    public void DecreaseTurn()
    {
        enemyLevel.turnToAtk--;
        if (enemyLevel.turnToAtk <= 0)
        {
            if (!skillNow)
                enemyLevel.fequencyTurn--;

            if (enemyLevel.fequencyTurn <= 0)
            {
                beforeSkillTurn = true;
                enemyLevel.fequencyTurn = MAX_FEQUENCY_SKILL;
                enemyLevel.turnToAtk = MAX_SKILL_TURN;
            }
            else
            {
                beforeSkillTurn = false;
                enemyLevel.turnToAtk = MAX_TURN;
            }
        }
    }

    ////for battle
    public void DecreaseHp(int damage)
    {
        // There is no lower bound, so hp can go below zero.
        enemyLevel.hp -= damage;
    }

    public void ResetHP() {
        enemyLevel.hp = enemyLevel.maxHp;
    }
    
    /// <summary>
    /// enemyLevel is cloned but the bonus lists are shared. Because the constructor sets maxHp from
    /// hp, a damaged enemy's clone gets its current hp as its maximum.
    /// </summary>
    public Enemy DeepClone()
    {
        Enemy clone = new Enemy(this.refID, this.name, this.path, this.level, this.type, this.element, this.PATH_BYTE, this.PATH_TEXTURE, this.linkageName, (EnemyLevel)this.enemyLevel.Clone(), this.index, this.assetBundlePathID);
        clone.SetBonus(this.stageBonusID, this.bonusCellList, this.bonusTreasureList);
        return clone;
    }

    #region ICloneable Members

    /// <summary>
    /// Shallow copy: the result shares enemyLevel and the bonus lists with this enemy.
    /// </summary>
    public object Clone()
    {
        return this.MemberwiseClone();
    }

    #endregion
}
