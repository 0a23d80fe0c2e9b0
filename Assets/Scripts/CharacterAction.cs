/*
 * A cloneable record of one action: its ActionOnList kind plus number and chain integers. Clone
 * uses MemberwiseClone, giving a shallow copy; every field here is a value type, so copies are
 * independent.
 */
using UnityEngine;

public class CharacterAction : System.ICloneable
{
	public int number;
	public int chain;

	// Action on List
	public enum ActionOnList
	{
		Attack,
		Heal,
		Skill,
		Coin,
		AttackCombo
	}

	protected ActionOnList _action;
	
	public CharacterAction(ActionOnList action, int number, int chain){
		this.action = action;
		this.number = number;
		this.chain = chain;
	}

	public ActionOnList action{
		get{
			return _action;
		}set{
			_action = value;
			switch(action){
			case ActionOnList.Attack:
				break;
			case ActionOnList.Heal:
				break;
			case ActionOnList.Skill:
				break;
			case ActionOnList.Coin:
				break;
			}
		}
	}

	// ICloneable interface
	public object Clone(){
		return this.MemberwiseClone();
	}
	
}
