/*
 * Runs the player's battle skills by reflection. PlayerGenerateSkill plays the skill's effect, and
 * one frame later it calls the method whose name is the skill's iconPath with up to three words
 * joined. Handlers read skillOnActive: the turn-based ones spend a turn and set a stat in the
 * shared playerAttribute, then reset it and drop the skill at zero turns. Debuffs are popped one
 * at a time from tmpDeBuffList. When that queue or the guardian buff list is empty, control
 * returns to GamePlayController's sequence queue.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
public class PlayerSkill : MonoBehaviour
{
    public PlayerCharacter playerCharacter;
    private Skill skillOnActive;

    /// <summary>
    /// Working copy of the debuffs for one begin phase. DebuffPushPop consumes it from the front,
    /// so popping does not itself change the shared deBuffList.
    /// </summary>
    public List<Skill> tmpDeBuffList = new List<Skill>();
    private void Start()
    {
        // Filled from the same GameObject in Start. Every handler that shows an effect, heals or
        // sets flags goes through it.
        playerCharacter = gameObject.GetComponent<PlayerCharacter>();
    }

    public void BuffOnBiginPhase()
    { 
        // Only entries of type Buff in buffList run, and each one starts its own next-frame
        // handler.
        foreach (Skill skill in MonoInstance<GamePlayController>.Instance.playerAttribute.buffList)
        {
            if (skill.type == SkillType.Buff)
            {
                PlayerGenerateSkill(skill);
            }
        }
    }

    public void PassiveOnEndPhase()
    { 
        // Passives come from the player's skill model, and only entries of type Passive are run.
        foreach (Skill skill in MonoInstance<GamePlayController>.Instance.playerAttribute.player.playerSkillModel.skillPassiveList)
        {
            if (skill.type == SkillType.Passive)
            {
                PlayerGenerateSkill(skill);
            }
        }
    }

    public void BuffFromGuardians()
    {
        Debug.Log("BuffFromGuardians Count :: " + MonoInstance<GamePlayController>.Instance.playerAttribute.guardiansBuffList.Count);

        // Each call takes the first guardian buff, starts its effect and removes it, so one call
        // consumes one entry. With an empty list the character goes idle, and if onGemble is set
        // it is cleared and the sequence queue resumes.
        if (MonoInstance<GamePlayController>.Instance.playerAttribute.guardiansBuffList.Count > 0)
        {
            playerCharacter.onSKill = true;
            playerCharacter.onGuardiansBuff = true;
            playerCharacter.onGenerateGuardiansBuff = true;
            Skill skill = MonoInstance<GamePlayController>.Instance.playerAttribute.guardiansBuffList[0];

            // A Clone of the skill is kept as buffGuardians before the original is removed from
            // guardiansBuffList.
            playerCharacter.buffGuardians = (Skill)skill.Clone();
            Debug.Log("BuffFromGuardians buffGuardians :: " + playerCharacter.buffGuardians.iconPath);
            // Passes "RecieveBuff" explicitly, so the selected skill's own animation name is not
            // used here.
            PlayerGenerateSkillAnimation("RecieveBuff");
            playerCharacter.effect.SetLabelName(playerCharacter.buffGuardians.iconPath);
            playerCharacter.effect.SetEffect();
            MonoInstance<GamePlayController>.Instance.playerAttribute.guardiansBuffList.Remove(skill);
        }
        else
        {
            playerCharacter.SetIdle();
            if (MonoInstance<GamePlayController>.Instance.onGemble)
            {
                MonoInstance<GamePlayController>.Instance.onGemble = false;
                MonoInstance<GamePlayController>.Instance.GamePlayGenerateSequenceQueue();
            }
        }
    }

    public void BuffOnEndPhase()
    {
       
    }
 
    public void PlayerGenerateSkill(Skill skill)
    { 
        string name = GenerateName(skill.iconPath);
        skillOnActive = skill; 
        playerCharacter.effect.SetLabelName(skill.iconPath);
        playerCharacter.effect.SetEffect();

        // The handler runs one frame later, in the coroutine below.
        StartCoroutine(RunSkillNextFrame(name, skill));
    }

    private System.Collections.IEnumerator RunSkillNextFrame(string name, Skill skill)
    {
        yield return null;
        // Set again here because several PlayerGenerateSkill calls in one frame overwrite the
        // field. Without this, each handler would act on whichever skill was queued last.
        skillOnActive = skill;
        // Looks for a parameterless instance method of any visibility named after the skill; e.g.
        // iconPath "Power Up" finds PowerUp. If no method matches, or the match takes parameters
        // as RepairGem does, nothing is invoked.
        MethodInfo method = GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, System.Type.EmptyTypes, null);
        if (method != null)
        {
            method.Invoke(this, null);
        }
    }

    string GenerateName(string name)
    {
        // Splits on single spaces and joins at most the first three parts, so "Shield Of Agis"
        // gives "ShieldOfAgis", a fourth word is dropped, and a one-word name is returned as it
        // is.
        string[] arrayName = name.Split(' ');
        string nameFormat = null;
         

        if (arrayName.Length > 2)
        {
            nameFormat = arrayName[0] + arrayName[1] + arrayName[2]; 
        }
        else if (arrayName.Length > 1)
        {
            nameFormat = arrayName[0] + arrayName[1]; 
        }
        else
        {
            nameFormat = arrayName[0];
        }

        return nameFormat;
    }

    #region attack
    public void Attack(int value = 0)
    {
        int damage;
        bool ciritical = false;

        // A value of 0 means the selected skill's level value is used as the damage percentage.
        if (value == 0)
        {
            value = MonoInstance<GamePlayController>.Instance.playerAttribute.player.playerSkillModel.playerSelectedSkill.sl.value;
        }

        damage = (int)MonoInstance<GamePlayController>.Instance.playerAttribute.attack;

        // Example: attack 200 and value 150 give 300. An element percent of 120 gives 360, an
        // attackBuffValue of 100 leaves 360, and a critical doubles it to 720.
        damage = Mathf.RoundToInt(damage * (value / 100f));

        //calculate element bonuas from guardian and enemy
        float elempercent = 0;
        // The "Guardian Elemental" passive decides the element inputs. With it, the current
        // guardian and the passive's value are passed; without it, null and 100 are passed.
        var guardianElem = MonoInstance<GamePlayController>.Instance.playerAttribute.player.playerSkillModel.GetSpacialPassive("Guardian Elemental"); 
        if  (guardianElem.IsNotNull())
        { 
            elempercent = Main.ElementManager.modelContainer.GetPlayerAttackDamagePercent(MonoInstance<GamePlayController>.Instance.playerAttribute.player, MonoInstance<GamePlayController>.Instance.enemyCharacterObj.enemyObj, MonoInstance<GamePlayController>.Instance.manageGuardian.currentGuardianData, guardianElem.sl.value);
        }
        else
        {
            elempercent = Main.ElementManager.modelContainer.GetPlayerAttackDamagePercent(MonoInstance<GamePlayController>.Instance.playerAttribute.player, MonoInstance<GamePlayController>.Instance.enemyCharacterObj.enemyObj, null, 100);
        }
        damage = Mathf.RoundToInt(damage * (elempercent / 100f));
        // attackBuffValue is a percentage where 100 means no change; PowerUp sets it and resets it
        // to 100.
        damage = Mathf.RoundToInt(damage * ((int)MonoInstance<GamePlayController>.Instance.playerAttribute.attackBuffValue / 100f));
        // A draw from 0 to 99 at or below critical plus criticalBuffValue doubles the damage and
        // marks it critical.
        if (Random.Range(0, 100) <= (int)MonoInstance<GamePlayController>.Instance.playerAttribute.critical + (int)MonoInstance<GamePlayController>.Instance.playerAttribute.criticalBuffValue)
        {
            damage = damage * 2;
            ciritical = true;
        }

        // For 720, GetAttackParallaxPercent gives 0.072, so the spread is round(51.84) = 52.
        // Damage is then drawn from 668 to 719, because the int form of Random.Range excludes its
        // upper bound.
        int bonusAttack = Mathf.RoundToInt(damage * (Main.GameManager.playerStatusCalculation.GetAttackParallaxPercent(damage)));
        damage = Random.Range(damage - bonusAttack, damage);
        // playerAttribute.bonusAttack is a final percentage; 100 keeps the rolled value.
        damage = Mathf.RoundToInt(damage * ((float)MonoInstance<GamePlayController>.Instance.playerAttribute.bonusAttack / 100f));
 
        Main.SoundManager.PlaySFXFromEnum(SoundManager.SfxName.AttackSound1, false);
        // The attack sound always plays, but damage is applied only when an enemy object exists
        // and is not dead.
        if (MonoInstance<GamePlayController>.Instance.enemyCharacterObj.IsNotNull() && !MonoInstance<GamePlayController>.Instance.enemyCharacterObj.isDeath)
        {
            MonoInstance<GamePlayController>.Instance.enemyCharacterObj.SetHurtDamage(damage, ciritical);
        }
 
    }
    #endregion

    #region debuff 
    public void DeBuffOnBiginPhase()
    {   
        // ToList copies the shared list, so handlers can remove from deBuffList while this copy is
        // being popped.
        tmpDeBuffList = MonoInstance<GamePlayController>.Instance.playerAttribute.deBuffList.ToList(); 
        DebuffPushPop();
    }

    public void DebuffPushPop()
    {
        Debug.Log("PlayerSkill DebuffPushPop Count :: " + tmpDeBuffList.Count);
        // Pops and runs one debuff per call. PoisonAttack calls back here when its debuff runs out
        // of turns, and an empty queue hands control back to GamePlayController.
        if (tmpDeBuffList.Count > 0)
        {
            Skill skill = tmpDeBuffList[0];
            tmpDeBuffList.RemoveAt(0); 
            Debug.Log("PlayerSkill DebuffPushPop Type :: " + skill.type);
            PlayerGenerateSkill(skill); 
        }
        else
        {
            MonoInstance<GamePlayController>.Instance.GamePlayGenerateSequenceQueue();
        }
    }
     
    #endregion 

    #region skill  

    public void PlayerGenerateSkillAnimation(string skillName = null)
    {
        // The default animation is "RecieveBuff" when the selected skill is a Buff, otherwise its
        // iconPath. A non-null skillName overrides both, and the result is compacted the same way
        // as skill names.
        string skillnane = (MonoInstance<GamePlayController>.Instance.playerAttribute.player.playerSkillModel.playerSelectedSkill.type == SkillType.Buff) ? "RecieveBuff" : MonoInstance<GamePlayController>.Instance.playerAttribute.player.playerSkillModel.playerSelectedSkill.iconPath;
        if (skillName.IsNotNull())
        {
            skillnane = skillName;
        }

        string name = GenerateName(skillnane);
        SkillAnimation(name); 
    }

    public void SkillAnimation(string labelName)
    {
        playerCharacter.SetSkill(labelName); 
    }

    //similar add Atk
    void PowerUp()
    {   
        // This is the turn pattern the turn-based handlers follow: while turns remain, spend one
        // and apply the level value; at zero, reset and remove the skill. E.g. turn 2 applies on
        // two calls and clears on the third, resetting attack to its neutral 100.
        if (skillOnActive.sl.turn > 0)
        {
            skillOnActive.sl.turn--;
            MonoInstance<GamePlayController>.Instance.playerAttribute.attackBuffValue = skillOnActive.sl.value;
        }
        else
        {
            MonoInstance<GamePlayController>.Instance.playerAttribute.attackBuffValue = 100;
            MonoInstance<GamePlayController>.Instance.playerAttribute.RemoveBuffList(skillOnActive);
        }
    }

    //po :deBuff type
    public void PoisonAttack()
    {
        Debug.Log("PoisonAttack this.skillOnActive.sl.turn :: " + skillOnActive.sl.turn);
        // While turns remain, deals sl.value directly to the player as non-critical hurt. Once
        // exhausted, it leaves deBuffList and moves on to the next queued debuff.
        if (skillOnActive.sl.turn > 0)
        {
            skillOnActive.sl.turn--;
            playerCharacter.isDebuffHurt = true;
            MonoInstance<GamePlayController>.Instance.playerCharacterObj.SetHurtDamage(skillOnActive.sl.value, false);
        }
        else
        {
            MonoInstance<GamePlayController>.Instance.playerAttribute.deBuffList.Remove(skillOnActive);
            DebuffPushPop();
        }
    }

    //co :coinBuff
    void CoinBuff()
    {
        if (skillOnActive.sl.turn > 0)
        {
            skillOnActive.sl.turn--;
            MonoInstance<GamePlayController>.Instance.playerAttribute.coinBuffValue = skillOnActive.sl.value;
        }
        else
        {
            // Coin and critical buffs are additive, so their neutral reset is 0, not 100.
            MonoInstance<GamePlayController>.Instance.playerAttribute.coinBuffValue = 0;
            MonoInstance<GamePlayController>.Instance.playerAttribute.RemoveBuffList(skillOnActive);
        }
    }

    //cri : add critical Rate
    void CriticalBuff()
    {
        if (skillOnActive.sl.turn > 0)
        {
            skillOnActive.sl.turn--;
            MonoInstance<GamePlayController>.Instance.playerAttribute.criticalBuffValue = skillOnActive.sl.value;
        }
        else
        {
            MonoInstance<GamePlayController>.Instance.playerAttribute.criticalBuffValue = 0;
            MonoInstance<GamePlayController>.Instance.playerAttribute.RemoveBuffList(skillOnActive);
        }
    }

    //re : regen Hp
    void RegenHpBuff()
    {
        if (skillOnActive.sl.turn > 0)
        {
            skillOnActive.sl.turn--;
            // Heals a flat sl.value on each remaining turn; unlike the stat buffs, it resets no
            // value when removed.
            playerCharacter.PlayerHeal(skillOnActive.sl.value);
        }
        else
        {
            MonoInstance<GamePlayController>.Instance.playerAttribute.RemoveBuffList(skillOnActive);
        }
    }

    
    //Ot : over time > buff type
    void OverDrive()
    {
        if (skillOnActive.sl.turn > 0)
        {
            skillOnActive.sl.turn--;
            // Stores the level value as the overDriveTime float, and clears it to 0 when turns run
            // out.
            MonoInstance<GamePlayController>.Instance.playerAttribute.overDriveTime = (float)skillOnActive.sl.value;
        }
        else
        {
            MonoInstance<GamePlayController>.Instance.playerAttribute.overDriveTime =0f;
            MonoInstance<GamePlayController>.Instance.playerAttribute.RemoveBuffList(skillOnActive);
        }
    }

    //he : healing
    void Heal()
    {
        // Heals once by a percentage of max HP, e.g. maxHp 500 at value 20 heals 100, then removes
        // itself from the buff list.
        int regenValue = Mathf.RoundToInt((float)((int)MonoInstance<GamePlayController>.Instance.playerAttribute.maxHp * skillOnActive.sl.value / 100));
        playerCharacter.PlayerHeal(regenValue);
        MonoInstance<GamePlayController>.Instance.playerAttribute.RemoveBuffList(skillOnActive);
    }

    //cha : charmGuardian
    void CharmGuardian()
    {
        // One-shot handlers such as this one apply their effect a single time and remove the skill
        // right away.
        MonoInstance<GamePlayController>.Instance.manageGuardian.SetManaAllbyPercent(skillOnActive.sl.value);
        MonoInstance<GamePlayController>.Instance.playerAttribute.RemoveBuffList(skillOnActive);
    }

    //mag : magicUp
    void MagicUp()
    {
        // Grants a percentage of the selected skill's mpUse as skill points, e.g. mpUse 40 at
        // value 50 gives 20, with fractions cut off by the int cast.
        int regenValue = (int)((MonoInstance<GamePlayController>.Instance.playerAttribute.player.playerSkillModel.playerSelectedSkill.sl.mpUse * skillOnActive.sl.value / 100));
        playerCharacter.PlayerSetSkillPoint(regenValue);
        playerCharacter.effect.SetLabelName("efx_rune_mana");
        playerCharacter.effect.SetEffect();
        MonoInstance<GamePlayController>.Instance.playerAttribute.RemoveBuffList(skillOnActive);
    }

    //sh : shield
    void ShieldOfAgis()
    {
        if (skillOnActive.sl.turn > 0)
        {
            skillOnActive.sl.turn--;
            // The shield flag stays on while turns remain and is cleared when the skill is
            // removed.
            playerCharacter.onShield = true;
        }
        else
        {
            playerCharacter.onShield = false;
            MonoInstance<GamePlayController>.Instance.playerAttribute.RemoveBuffList(skillOnActive);
        }
    }

    //re: revive
    void Revive()
    {


    }

    //th : the rich
    void TheRich()
    {
        MonoInstance<GamePlayController>.Instance.RandomGemToType(skillOnActive.sl.value, GemType.CoinGem);
        MonoInstance<GamePlayController>.Instance.playerAttribute.RemoveBuffList(skillOnActive);
    }

    //ov :over Destroy
    void OverDestroy()
    {
        // A draw of 0 to 4 out of 0 to 99, so 5 percent, deals 99999 critical damage to any
        // non-boss enemy. This handler does not remove its skill from the buff list.
        if (Random.Range(0, 100) < 5 && MonoInstance<GamePlayController>.Instance.enemyCharacterObj.enemyObj.type != EnemyType.Boss)
        {
            MonoInstance<GamePlayController>.Instance.enemyCharacterObj.SetHurtDamage(99999, true);
        }
    }

    //wi : wisdom
    void Wisdom()
    {
        // Adds skill points from CalManaPointUp with the level value, then plays the mana effect;
        // it keeps the skill in the list.
        playerCharacter.PlayerSetSkillPoint(MonoInstance<GamePlayController>.Instance.playerCharacterObj.CalManaPointUp(skillOnActive.sl.value, 1)); 
        playerCharacter.effect.SetLabelName("efx_rune_mana");
        playerCharacter.effect.SetEffect();
    }

    //Re : reign of Guardian
    void ReignOfGuardian()
    {
        // Passes the level value and 1 to the guardian manager's SetMana and keeps the skill in
        // the list.
        MonoInstance<GamePlayController>.Instance.manageGuardian.SetMana(skillOnActive.sl.value, 1); 
    }

    //cu : cure
    void Cure()
    {
    }

    //rep : repair gems
    void RepairGem(int numbers)
    {

    }

    //slow : slow enemy attack turnToAtk +2
    void Slow()
    {
        EnemyLevel level = MonoInstance<GamePlayController>.Instance.enemyCharacterObj.enemyObj.enemyLevel;
        // Adds 2 to the enemy level's turnToAtk on each call, e.g. 3 becomes 5.
        level.turnToAtk = level.turnToAtk + 2;
    }
    #endregion




}
