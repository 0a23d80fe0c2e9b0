/*
 * Gameplay behaviour for the friend character: FriendSkillActive applies damage only for
 * Attack-type skills, and FriendUsingSkill turns the selected skill's icon path into a method name
 * and calls it through Invoke. Each invoked method passes a skill name to
 * FriendCharacter.SetSkill. All stats are read from the GamePlayController singleton at call time.
 */
using UnityEngine;

public class FriendSkill : MonoBehaviour {

    public FriendCharacter friendCharacter;

	// Use this for initialization
	void Start () {
        friendCharacter = gameObject.GetComponent<FriendCharacter>();
	}
    public void FriendSkillActive()
    {
        // Buff, BuffSpecial and Debuff match a case but do nothing here.
        switch(MonoInstance<GamePlayController>.Instance.playerAttribute.friend.playerSkillModel.playerSelectedSkill.type)
        {
            case SkillType.Attack:
                Attack();
                break;
            case SkillType.Buff:
                break;
            case SkillType.BuffSpecial:
                break;
            case SkillType.Debuff:
                break;
        }
    }
    void Attack()
    {
        int attack = MonoInstance<GamePlayController>.Instance.playerAttribute.friend.friendAtk;
        Debug.Log("1 FriendSkill Attack :: " + attack);

        float elem = 0;

        // With the "Guardian Elemental" passive the current guardian and that skill's level value
        // feed the element percent; without it no guardian and a value of 100 are passed.
        Skill guardEle = MonoInstance<GamePlayController>.Instance.playerAttribute.player.playerSkillModel.GetSpacialPassive("Guardian Elemental");

        if (guardEle.IsNotNull())
        {
            elem = Main.ElementManager.modelContainer.GetPlayerAttackDamagePercent(MonoInstance<GamePlayController>.Instance.playerAttribute.player,
           MonoInstance<GamePlayController>.Instance.enemyCharacterObj.enemyObj,
           MonoInstance<GamePlayController>.Instance.manageGuardian.currentGuardianData, guardEle.sl.value);
        }
        else
        {
            elem = Main.ElementManager.modelContainer.GetPlayerAttackDamagePercent(MonoInstance<GamePlayController>.Instance.playerAttribute.player,
           MonoInstance<GamePlayController>.Instance.enemyCharacterObj.enemyObj, null, 100);
        }
        

        // Worked example: friendAtk 200 with elem 150 gives 300; attackBuffValue 100 keeps it at
        // 300; criAtk 150 on a critical gives 450.
        attack = Mathf.RoundToInt(attack * (elem / 100.0f));

        attack = Mathf.RoundToInt(attack * (((int)MonoInstance<GamePlayController>.Instance.playerAttribute.attackBuffValue) / 100.0f));

        // Random.Range(0, 100) on ints yields 0 to 99, and the test is <=, so a combined critical
        // of 0 still hits when the roll is 0 (1%).
        if (Random.Range(0, 100) <= (((int)MonoInstance<GamePlayController>.Instance.playerAttribute.critical) + ((int)MonoInstance<GamePlayController>.Instance.playerAttribute.criticalBuffValue)))
        {
            attack = Mathf.RoundToInt(attack * (MonoInstance<GamePlayController>.Instance.playerAttribute.friend.baseLevelStatus.criAtk / 100.0f));
        }

        int attackDeviation = Mathf.RoundToInt(attack * Main.GameManager.playerStatusCalculation.GetAttackParallaxPercent(attack));
        // Integer Random.Range excludes the upper bound: with attack 450 and a deviation of 45 the
        // result is 405 to 449, never the full 450.
        attack = Random.Range(attack - attackDeviation, attack);

        attack = Mathf.RoundToInt(attack * (MonoInstance<GamePlayController>.Instance.playerAttribute.friend.playerSkillModel.playerSelectedSkill.sl.value / 100.0f));

        Debug.Log("2 FriendSkill Attack :: " + attack);

        Main.SoundManager.PlaySFXFromEnum(SoundManager.SfxName.AttackSound1);

        // Damage is applied only to a living enemy.
        if (MonoInstance<GamePlayController>.Instance.enemyCharacterObj.IsNotNull() && !MonoInstance<GamePlayController>.Instance.enemyCharacterObj.isDeath)
            MonoInstance<GamePlayController>.Instance.enemyCharacterObj.SetHurtDamage(attack, false);
    }
    public void FriendUsingSkill()
    {
        // Words of the icon path are joined without spaces, keeping at most the first three:
        // "Blazing Slash" becomes "BlazingSlash", "Shield Of Agis" becomes "ShieldOfAgis"; any
        // further words are dropped.
        string[] paths = MonoInstance<GamePlayController>.Instance.playerAttribute.friend.playerSkillModel.playerSelectedSkill.iconPath.Split(
          new char[] { ' ' });
        string skillName = null;
        if (paths.Length > 2)
        { skillName = paths[0] + paths[1] + paths[2]; }
        else if (paths.Length > 1)
        { skillName = paths[0] + paths[1]; }
        else
        { skillName = paths[0]; }

        // Invoke calls the method of that exact name on this component with no delay, so the
        // joined name must match one of the methods below.
        Invoke(skillName, 0);
    }
    void BlazingSlash()
    {
        friendCharacter.SetSkill("BlazingSlash");
    }
    void Heal()
    {
        // Heal, CharmGuardian, ShieldOfAgis and TheRich all play the same "SendBuff" skill.
        friendCharacter.SetSkill("SendBuff");
    }
    void CharmGuardian()
    {
        friendCharacter.SetSkill("SendBuff");
    }
    void ShieldOfAgis()
    {
        friendCharacter.SetSkill("SendBuff");
    }
    void TrinityKill()
    {
        friendCharacter.SetSkill("TrinityKill");
    }
    void Revive()
    {
        friendCharacter.SetSkill("Revive");
    }
    void TheRich()
    {
        friendCharacter.SetSkill("SendBuff");
    }
    void LanceOfLonginus()
    {
        friendCharacter.SetSkill("LanceOfLonginus");
    }
    void DivineOfSeraphim()
    {
        friendCharacter.SetSkill("DivineOfSeraphim");
    }
    void WrathOfKnight()
    {
        friendCharacter.SetSkill("WrathOfKnight");
    }
    void OverDestroy()
    {
        friendCharacter.SetSkill("OverDestroy");
    }
}
