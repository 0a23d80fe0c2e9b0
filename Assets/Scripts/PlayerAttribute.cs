/*
 * Holds one player's state for a single run: stats computed once in the constructor, current hp,
 * mana and coins, diamond progress, guardians and skill lists. The constructor takes a pending
 * friend from the game manager and clears it there, copies the selected guardian deck, then loads
 * the character resource. Setting diamondPart turns surplus progress into whole diamonds and
 * refreshes the UI. Buffs are replaced by name when added but removed and looked up by icon path.
 */
using UnityEngine;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;

public class PlayerAttribute
{
	public Player player;
	public Friend friend;
	public ObscuredInt maxHp;
	public ObscuredInt attack;
	public ObscuredInt hpRate;
	public ObscuredInt mgRate;
	public ObscuredInt guardianRate;
	public ObscuredInt critical;
	public ObscuredInt coinRate;

	//gameplay in playerdata
	public ObscuredInt hp = 0;
	public ObscuredInt mg = 0;
	public ObscuredInt maxMg = 0;
	public ObscuredInt coin = 0;
	public ObscuredInt attackBuffValue = 100;
	public ObscuredInt criticalBuffValue = 0;
	public ObscuredInt coinBuffValue = 0;
	public ObscuredFloat overDriveTime = 0;
	public ObscuredFloat bonusAttack = 100;

	private ObscuredInt _diamondPart = 0;
	public ObscuredInt stepValue = 0;
	public ObscuredInt diamondMax = 0;
	public ObscuredInt diamond = 0;
	public ObscuredInt diamondRound = 0;

	public List<Skill> buffList = new List<Skill> ();
	public List<Skill> guardiansBuffList = new List<Skill> ();
	public List<Skill> deBuffList = new List<Skill> ();

	public List<Guardians> guardianListOnGamePlay = new List<Guardians> ();

	public PlayerAttribute (Player player)
	{
		this.player = player;
		// The event multiplier is scaled by 100 and added to the base of 100, so 0.5 gives 150;
		// any result above 100 shows the event power-up icon.
		bonusAttack += Singleton<EventContainer>.Instance.powerUpMultiplier * 100;
		if (bonusAttack > 100) {
			MonoInstance<GamePlayController>.Instance.manageUI.AddIconBuff ("EventPowerUp");
		}
		if (Main.GameManager.friend.IsNotNull ()) {
			this.friend = Main.GameManager.friend.Clone () as Friend;
			// The friend is cleared on the manager after cloning, so a later instance gets no
			// friend unless one is set again.
			Main.GameManager.friend = null;
		}
			
		guardianListOnGamePlay.Clear ();
		// Empty deck slots are skipped; each guardian is stored as its Clone result.
		this.player.guardians.selectedGuardianDeck.guardiansList.ForEach ((guardian) => {
			if (guardian.IsNotNull ()) {
				guardianListOnGamePlay.Add (guardian.Clone () as Guardians);
			}
		});

		maxHp = Main.GameManager.playerStatusCalculation.GetMaxHP (this.player);
		attack = Main.GameManager.playerStatusCalculation.GetAttack (this.player);
		hpRate = Main.GameManager.playerStatusCalculation.GetHpRate (this.player);
		mgRate = Main.GameManager.playerStatusCalculation.GetMgRate (this.player);
		guardianRate = Main.GameManager.playerStatusCalculation.GetGuardianRate (this.player);
		critical = Main.GameManager.playerStatusCalculation.GetCritical (this.player);
		coinRate = Main.GameManager.playerStatusCalculation.GetCoinRate (this.player);
		// Hp starts full, at the computed maximum.
		hp = maxHp;

		MonoInstance<GamePlayController>.Instance.playerCharacterObj.LoadResource ();
	}

	public virtual ObscuredInt diamondPart {
		get {
			return this._diamondPart;
		}
		set {
			this._diamondPart = value;
			// Example: with diamondMax 10 and stepValue 5, setting 35 leaves 25 and a max of 15.
			// One diamond is gained, and the recursive set below then leaves 10, a max of 20 and a
			// second diamond.
			if (this._diamondPart >= this.diamondMax) {
				this._diamondPart = this._diamondPart - this.diamondMax;
				this.diamondMax += this.stepValue;
				this.diamond++;
				if (this._diamondPart >= this.diamondMax) {
					// The recursive set handles surplus that crosses several thresholds at once,
					// refreshing the UI on each pass.
					this.diamondPart = this._diamondPart;
				}
				MonoInstance<GamePlayController>.Instance.manageUI.SetDiamond (this.diamond);
			}
			MonoInstance<GamePlayController>.Instance.manageUI.SetDiamondLabel (this.diamondPart, this.diamondMax);
		}
	}

	public void AddGuardiansBuff (Skill buff)
	{
		this.guardiansBuffList.Add (buff.Clone () as Skill);
	}

	public void AddplayerDeBuff (Skill buff)
	{
		this.deBuffList.Add (buff.Clone () as Skill);
	}

	public float dragTime {
		get {
			return player.baseLevelStatus.dragTime + overDriveTime;
		}
	}

	public void AddBuffList (Skill buff)
	{
		bool isNewBuff = true;
		// Matching entries are removed from a copy, so the list being iterated is not changed. A
		// buff with the same name is replaced by the new clone, and the icon is added only for a
		// new name.
		List<Skill> tmpBuffList = new List<Skill> (buffList);
		buffList.ForEach ((s) => {
			if (s.name == buff.name) {
				tmpBuffList.Remove (s);
				isNewBuff = false;
			}
		});
		buffList = tmpBuffList;
		buffList.Add (buff.Clone () as Skill);
		if (isNewBuff) {
			MonoInstance<GamePlayController>.Instance.manageUI.AddIconBuff (buff);
		}
	}

	public void RemoveBuffList (Skill buff)
	{
		// Every entry sharing the icon path is removed, whatever its name.
		buffList.RemoveAll ((b) => b.iconPath == buff.iconPath);
		MonoInstance<GamePlayController>.Instance.manageUI.RemoveIconBuff (buff);
		buff = null;
	}

	public Skill GetSpacialBuff (string skillName)
	{
		if (buffList.IsNotNull () && buffList.Count > 0) {
			foreach (Skill s in buffList) {
				if (s.iconPath == skillName) {
					return s;
				}
			}
		}
		return null;
	}

	public void CalculateReviveBonus ()
	{
		// On the first revive the round is 0, so only the begin value is added; on the third
		// revive, 2 times the increase value is added.
		int playerReviveRound = MonoInstance<GamePlayController>.Instance.playerReviveRound - 1;
		int calculationBonus = PGConstants.GAMEPLAY_REVIVE_INCREASE_BUFF_VALUE * playerReviveRound;
		if (playerReviveRound == 0) {
			calculationBonus += PGConstants.GAMEPLAY_REVIVE_BEGIN_BUFF_VALUE;		
		}
		bonusAttack += calculationBonus;
	}

	public List<Skill> GetBuffList ()
	{
		// Null is returned, not an empty list, when no entry has type Buff.
		if (buffList.IsNotNull () && buffList.Count > 0) {
			List<Skill> buffs = new List<Skill> ();
			foreach (Skill s in buffList) {
				if (s.type == SkillType.Buff) {
					buffs.Add (s);
				}
			}
			if (buffs.Count > 0) {
				return buffs;
			}
		}
		return null;
	}
}
