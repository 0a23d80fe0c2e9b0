/*
 * Runs an enemy skill's effect by name. EnemyGenerateSkill joins up to three space-separated words
 * of the skill's iconPath into a method name, keeps the skill in skillOnActive and calls that
 * method on this component through Invoke, and the method reads its values from skillOnActive.
 */
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;

public class MonsterSkill : MonoBehaviour {
    public MonsterCharacter monsterCharacter;
    public Skill skillOnActive;
    private void Start() {
        monsterCharacter = this.gameObject.GetComponent<MonsterCharacter>();
    }
    public void EnemyGenerateSkill(Skill skill) {       
        string generateName = GenerateName(skill.iconPath);
        skillOnActive = skill;
        Debug.Log("EnemyGenerateSkill : " + generateName);
        Invoke(generateName, 0);
    }
    /// <summary>
    /// Example: "Stone Gem Random" becomes "StoneGemRandom"; words after the third are dropped.
    /// </summary>
    private string GenerateName(string name) {
        string[] words = name.Split(new char[] { ' ' });
        string buildName = null;
        if (words.Length > 2) {
            buildName = words[0] + words[1] + words[2];
        } else if (words.Length > 1) {
            buildName = words[0] + words[1];
        } else {
            buildName = words[0];
        }
        return buildName;
    }    
    void Attack() {
        int power = 0;
        bool critical = false;
        if(GamePlayController.Instance.enemyCharacterObj.IsNotNull() && !GamePlayController.Instance.enemyCharacterObj.isDeath)
        {
            GamePlayController.Instance.enemyCharacterObj.SetHurtDamage(power, critical);
        }       
    }
    public void Poison()
    {
        // Each call deals sl.value damage and uses one turn. With turn 3, the monster is hurt on
        // three phases and the skill leaves deBuffList after the third. isDebuffHurt lets the end
        // of the hurt continue the debuff chain.
        if(skillOnActive.sl.turn > 0)
        {
            skillOnActive.sl.turn --;
            
            monsterCharacter.SetHurtDamage(skillOnActive.sl.value, false);
            monsterCharacter.isDebuffHurt = true;

            if(skillOnActive.sl.turn <= 0)
            {
                monsterCharacter.deBuffList.Remove(skillOnActive);
            }
        }
    }
    public void PoisonAttack()
    {
        skillOnActive.name = "Poison";
        // Renames the skill to Poison and gives the player the result of Clone() instead of
        // skillOnActive itself.
        GamePlayController.Instance.playerAttribute.deBuffList.Add((Skill)skillOnActive.Clone());        
    }
    public void StealCoin()
    {
        GamePlayController.Instance.playerAttribute.coin = 0;
        GamePlayController.Instance.bonusTreasureCoin = 0;
        GamePlayController.Instance.manageUI.SetPlayerCoin();
    }
    public void StoneGemByType()
    {
        GamePlayController.Instance.ChangeTypeToState(EnumUtil.GetRandom<GemType>(), GemObject.GemState.Stone);
    }
    public void StoneGemRandom()
    {
        Debug.Log("StoneGemRandom :: skillOnActive.sl.value : " + skillOnActive.sl.value);        
        GamePlayController.Instance.RandomGemToState(skillOnActive.sl.value, GemObject.GemState.Stone);
    }
}
