/*
 * Computes and applies a guardian's skill damage; it lives on the same GameObject as its
 * GuardianCharacter. PetUsingSkill scales the base attack by the "Guardian Burst" and elemental
 * percentages, subtracts a random spread and then invokes the method whose name matches the
 * SkillType value. AttackSupport deals support-attack damage and continues the chain of support
 * attacks, and LeechForPalyer heals the player by a percentage of the last computed attack.
 */
using UnityEngine;

public class GuardianSkill : MonoBehaviour
{
	public GuardianCharacter guardianCharacter;

	private int _atk;

	private void Start()
	{
		guardianCharacter = base.gameObject.GetComponent<GuardianCharacter>();
	}

	/// <summary>
	/// Burst scales the attack by its value as a percent; for example, 100 with a value of 150
	/// gives 150. The elemental percent uses the passive's value, or 100 when the passive is
	/// absent. The integer Random.Range excludes its maximum, so any nonzero spread lowers the
	/// result. Each SkillType name must match a method on this component.
	/// </summary>
	public void PetUsingSkill(SkillType type, int atk)
	{
		Debug.Log((object)("GuardianSkill PetUsingSkill baseAttack :: " + atk + " :: type :: " + type));
		_atk = atk;
		Skill spacialPassive = Main.GameManager.player.playerSkillModel.GetSpacialPassive("Guardian Burst");
		if (spacialPassive.IsNotNull())
		{
			_atk = Mathf.RoundToInt((float)_atk * (spacialPassive.sl.value / 100f));
		}
		Debug.Log((object)("GuardianSkill PetUsingSkill atk after Guardian Burst :: " + _atk));
		float elementPercent = 0f;
		spacialPassive = Main.GameManager.player.playerSkillModel.GetSpacialPassive("Guardian Elemental");
		if (spacialPassive.IsNotNull())
		{
			elementPercent = Main.ElementManager.modelContainer.GetGuardianAttackDamagePercent(guardianCharacter.guardian, MonoInstance<GamePlayController>.Instance.enemyCharacterObj.enemyObj, spacialPassive.sl.value);
		}
		else
		{
			elementPercent = Main.ElementManager.modelContainer.GetGuardianAttackDamagePercent(guardianCharacter.guardian, MonoInstance<GamePlayController>.Instance.enemyCharacterObj.enemyObj, 100);
		}
		Debug.Log((object)("GuardianSkill PetUsingSkill elementPercent :: " + elementPercent));
		_atk = Mathf.RoundToInt((float)_atk * (elementPercent / 100f));
		Debug.Log((object)("GuardianSkill PetUsingSkill atk after Elemental :: " + _atk));
		int attackParallax = Mathf.RoundToInt((float)_atk * Main.GameManager.playerStatusCalculation.GetAttackParallaxPercent(_atk));
		Debug.Log((object)("GuardianSkill PetUsingSkill attackParallax :: " + attackParallax));
		_atk = Random.Range(_atk - attackParallax, _atk);
		Debug.Log((object)("GuardianSkill PetUsingSkill atk Value:: " + _atk));
		Invoke(type.ToString(), 0f);
	}

	/// <summary>
	/// The support chain continues only while the enemy exists and is alive, and only while the
	/// manager has not flagged the last support.
	/// </summary>
	public void AttackSupport(int atkPoint)
	{
		bool isExitTutorial = false;
		if (MonoInstance<GamePlayController>.Instance.enemyCharacterObj.IsNotNull() && !MonoInstance<GamePlayController>.Instance.enemyCharacterObj.isDeath)
		{
			MonoInstance<GamePlayController>.Instance.enemyCharacterObj.SetHurtDamage(atkPoint, isExitTutorial);
			if (!MonoInstance<GamePlayController>.Instance.manageGuardian.isLastSupport)
			{
				MonoInstance<GamePlayController>.Instance.manageGuardian.GenerateGuardianSupportAttack();
			}
		}
	}

	private void Attack()
	{
		int damage = 0;
		bool isExitTutorial = false;
		damage = _atk;
		if (MonoInstance<GamePlayController>.Instance.enemyCharacterObj.IsNotNull() && !MonoInstance<GamePlayController>.Instance.enemyCharacterObj.isDeath)
		{
			MonoInstance<GamePlayController>.Instance.enemyCharacterObj.SetHurtDamage(damage, isExitTutorial);
		}
	}

	/// <summary>
	/// Heals a percentage of the last attack computed by PetUsingSkill; for example, _atk 200 with
	/// value 10 heals 20.
	/// </summary>
	public void LeechForPalyer(int value)
	{
		int healAmount = Mathf.RoundToInt((float)_atk * ((float)value / 100f));
		MonoInstance<GamePlayController>.Instance.playerCharacterObj.PlayerHeal(healAmount);
	}
}
