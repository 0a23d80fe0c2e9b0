/*
 * Loading runs one frame late: LoadCharacter points LWF's loader at the player asset bundle and
 * loads the hero's movie. load_callback attaches the movie and hooks the animation events, and the
 * onload_complete event dresses the costume. During a turn the caller queues gem actions with
 * SetActionList, then calls StartAnimationOnList to work through them. Attack gems resume the list
 * from the attack's end event, while the other gems apply at once. When the list runs out, and
 * likewise after hurt or revival, control returns to GamePlayController's sequence queue.
 */
using System.Collections.Generic;
using LWF;
using UnityEngine;

// The hero in battle: plays the actions of the matched gems in turn, takes the enemy's blows and casts the selected skill.
public class PlayerCharacter : Character {
	public const float PLAYER_RUNNING_TOLERANCE = 0.05f;
	/// <summary>
	/// StepOut and StepIn switch between these two sorting orders.
	/// </summary>
	public const int IDLE_SORT_LAYER = 3;
	public const int STEP_OUT_SORT_LAYER = -10;

	public GameObject damageNode, effectNode;
	[HideInInspector] public GameObject damagePrefab;
	[HideInInspector] public JalsatoEffect effect;
	[HideInInspector] public PlayerSkill playerSkill;
	/// <summary>
	/// True from PlayerUseSkill until the skill's end event; it blocks a second cast and sends hits
	/// to the skill.
	/// </summary>
	public bool onSKill = false;
	public bool onShield = false;
	public bool onGuardiansBuff = false;
	/// <summary>
	/// When set, the end of the skill adds buffGuardians to the hero instead of going idle.
	/// </summary>
	public bool onGenerateGuardiansBuff = false;
	/// <summary>
	/// Marks the coming hurt as a debuff, so the end of the hurt animation lets PlayerSkill take
	/// the next debuff.
	/// </summary>
	public bool isDebuffHurt = false;
	public Skill buffGuardians;

	/// <summary>
	/// One queued match: the kind of gem, how many gems were matched, and the combo count.
	/// </summary>
	private class GemAction {
		public GemType gemType;
		public int gemCount;
		public int combo;
	}

	/// <summary>
	/// Played front first, in the order SetActionList added them.
	/// </summary>
	private List<GemAction> actionList = new List<GemAction>();
	/// <summary>
	/// Null outside a gem sequence; the attack callbacks use this to tell a gem attack from a skill
	/// or an ended list.
	/// </summary>
	private GemAction currentAction;
	/// <summary>
	/// Held between SetHurtDamage and the on_hurt event, which applies the damage.
	/// </summary>
	private int hurtDamage;
	private bool hurtCritical;

	private PlayerAttribute attribute {
		get { return GamePlayController.Instance.playerAttribute; }
	}

	#region Load
	public void LoadResource() {
		StartCoroutine(LoadCharacter());
	}

	private System.Collections.IEnumerator LoadCharacter() {
		yield return null;
		Player player = attribute.player;
		damagePrefab = Resources.Load("Prefabs/Damage") as GameObject;
		effect = effectNode.GetComponent<JalsatoEffect>();
		playerSkill = base.gameObject.GetComponent<PlayerSkill>();

		AssetBundle bundle = Main.AssetBundleManager.modelContainer.GetAssetBundleByID(AssetBundleName.PlayerAssetBundle).www.assetBundle;
		// Both loaders read by name under assets/assetbundles/assetdata/; e.g. "hero" loads
		// "hero.bytes" and "hero.png" from the captured bundle.
		LWFObject.SetLoader((name) => bundle.LoadAsset<TextAsset>("assets/assetbundles/assetdata/" + name + ".bytes").bytes,
			(name) => bundle.LoadAsset<Texture2D>("assets/assetbundles/assetdata/" + name + ".png"), null);
		linkage_name = player.playerLinkageName;
		Load(player.playerPathByte, player.playerPathTexture, string.Empty, 0, 1, 0, null, null, true, false, null, load_callback);
	}

	public override void load_callback(LWFObject lwfobject) {
		if (lwf.IsNotNull()) {
			// The count suffix keeps each attached movie's name unique; the first is linkage_name
			// + "0".
			Movie movie = lwf.rootMovie.AttachMovie(linkage_name, linkage_name + attached_movies.Count.ToString());
			if (movie.IsNotNull()) {
				attached_movies.Add(movie);
				// The handlers are added only if the attach worked.
				lwf.AddEventHandler("onload_complete", SetCostume);
				lwf.AddEventHandler("hit_monster", HitMonsterCallBack);
				lwf.AddEventHandler("end_of_atk", EndAttackCallback);
				lwf.AddEventHandler("end_of_skill", EndSkillCallBack);
				lwf.AddEventHandler("on_hurt", OnHurtCallBack);
				lwf.AddEventHandler("end_of_hurt", EndHurtCallBack);
				lwf.AddEventHandler("end_of_death", EndDeathCallBack);
			}
			SetDefult();
		}
		sortingOrder = IDLE_SORT_LAYER;
	}

	private void SetCostume(Movie movie, LWF.Button button) {
		Gender gender = attribute.player.gender;
		MonoInstance<LWFPlayerManageUtil>.Instance.SetCharacterHelm(new HelmCostumeLwf { player = base.gameObject, gender = gender });
		MonoInstance<LWFPlayerManageUtil>.Instance.SetCharacterShield(new CostumeLwf { player = base.gameObject, gender = gender });
		MonoInstance<LWFPlayerManageUtil>.Instance.SetCharacterWeapon(new CostumeLwf { player = base.gameObject, gender = gender });
		MonoInstance<LWFPlayerManageUtil>.Instance.SetCharacterEye(new CostumeLwf { player = base.gameObject, gender = gender });
		MonoInstance<LWFPlayerManageUtil>.Instance.SetCharacterMouth(new CostumeLwf { player = base.gameObject, gender = gender });
		MonoInstance<LWFPlayerManageUtil>.Instance.SetCharacterSuite(new CostumeLwf { player = base.gameObject, gender = gender });
		SetIdle();
	}
	#endregion

	#region Gem actions
	public void SetActionList(GemType gemType, int gemCount, int combo) {
		actionList.Add(new GemAction { gemType = gemType, gemCount = gemCount, combo = combo });
	}

	public void ClearActionList() {
		actionList.Clear();
	}

	// Plays the next matched gem action; when none is left the turn's sequence goes on.
	public void StartAnimationOnList() {
		if (actionList.Count == 0) {
			currentAction = null;
			GamePlayController.Instance.GamePlayGenerateSequenceQueue();
			return;
		}
		currentAction = actionList[0];
		actionList.RemoveAt(0);
		switch (currentAction.gemType) {
		case GemType.AttackGem:
			// An attack returns here and resumes from EndAttackCallback; every other gem falls
			// through to the recursive call below.
			AttackAnimation();
			return;
		case GemType.PotionGem:
			PlayerHeal(CalGainPoint(attribute.hpRate, currentAction.gemCount, currentAction.combo, PGConstants.GAMEPLAY_HEALRATE_CHAIN_BONUS, PGConstants.GAMEPLAY_HEALRATE_COMBO_BONUS));
			break;
		case GemType.SkillGem:
			PlayerSetSkillPoint(CalManaPointUp(currentAction.gemCount, currentAction.combo));
			break;
		case GemType.PetGem:
			GamePlayController.Instance.manageGuardian.SetMana(currentAction.gemCount, currentAction.combo);
			break;
		case GemType.CoinGem:
			// E.g. 4 gems, coinRate 10 and a buff of 20 gives round(4 × 10 × 120 / 100) = 48
			// coins.
			attribute.coin = attribute.coin + Mathf.RoundToInt(currentAction.gemCount * (int)attribute.coinRate * (100 + (int)attribute.coinBuffValue) / 100f);
			GamePlayController.Instance.manageUI.SetPlayerCoin();
			break;
		case GemType.DiamondGem:
			attribute.diamondPart = attribute.diamondPart + currentAction.gemCount;
			break;
		}
		StartAnimationOnList();
	}

	public void StopAnimationOnList() {
		currentAction = null;
		SetIdle();
	}

	private int CalGainPoint(int rate, int gemCount, int combo, int chainBonusPercent, int comboBonusPercent) {
		// E.g. rate 10, 5 gems and combo 2, with chain percent 20 and combo percent 10: chain
		// bonus (5−3)×2 = 4 and combo bonus 1×1 = 1, giving 50 + 4 + 1 = 55. The integer division
		// makes small rates give no bonus.
		int chainBonus = (gemCount - 3) * (rate * chainBonusPercent / 100);
		int comboBonus = (combo - 1) * (rate * comboBonusPercent / 100);
		// Fewer than 3 gems or a combo below 1 would give a negative bonus, so it is clamped to 0.
		return gemCount * rate + Mathf.Max(0, chainBonus) + Mathf.Max(0, comboBonus);
	}

	public int CalManaPointUp(int gemCount, int combo) {
		return CalGainPoint(attribute.mgRate, gemCount, combo, PGConstants.GAMEPLAY_MANARATE_CHAIN_BONUS, PGConstants.GAMEPLAY_MANARATE_COMBO_BONUS);
	}

	public override void AttackAnimation(int number = 0) {
		foreach (Movie movie in attached_movies) {
			movie.GotoLabel("Attack" + (number + 1));
			movie.Play();
		}
	}

	public override void HitMonsterCallBack(Movie movie, LWF.Button button) {
		if (onSKill) {
			playerSkill.Attack();
		} else if (currentAction.IsNotNull()) {
			// E.g. 3 gems at combo 1 give no bonus, so the hit is 3 × 100 / 3 = 100.
			playerSkill.Attack(CalGainPoint(100, currentAction.gemCount, currentAction.combo, PGConstants.GAMEPLAY_HEALRATE_CHAIN_BONUS, PGConstants.GAMEPLAY_HEALRATE_COMBO_BONUS) / 3);
		}
	}

	public override void EndAttackCallback(Movie movie, LWF.Button button) {
		SetIdle();
		// The list goes on only during a gem sequence; a skill's attack ends without it.
		if (currentAction.IsNotNull()) {
			StartAnimationOnList();
		}
	}
	#endregion

	#region Hp and mana
	public void PlayerHeal(int amount) {
		// Healing never lifts hp above maxHp.
		attribute.hp = Mathf.Min((int)attribute.maxHp, (int)attribute.hp + amount);
		ShowNumeric(amount, GemType.PotionGem, false);
		GamePlayController.Instance.manageUI.SetBarUI();
	}

	public void PlayerSetSkillPoint(int amount) {
		int mpUse = attribute.player.playerSkillModel.playerSelectedSkill.sl.mpUse;
		// Mana is capped at the selected skill's cost, and the skill icon shows ready once it is
		// reached.
		attribute.mg = Mathf.Min(mpUse, (int)attribute.mg + amount);
		GamePlayController.Instance.manageUI.SetBarUI();
		GamePlayController.Instance.manageUI.SetPlayerBeforeSkillIcon(attribute.mg >= mpUse);
	}

	public void PlayerUseSkill() {
		Skill skill = attribute.player.playerSkillModel.playerSelectedSkill;
		// Casting needs full mana and no skill already running.
		if (onSKill || attribute.mg < skill.sl.mpUse) {
			return;
		}
		onSKill = true;
		// A cast spends all mana, not only the cost.
		attribute.mg = 0;
		GamePlayController.Instance.manageUI.SetBarUI();
		GamePlayController.Instance.manageUI.SetPlayerSkillIcon();
		GamePlayController.Instance.manageUI.SetSkillPanel(true);
		// Draws the hero above the monsters while the skill plays.
		sortingOrder = MonsterCharacter.IDLE_SORT_LAYER + 1;
		// Non-attack skills apply their effect first; every skill plays its animation.
		if (skill.type != SkillType.Attack) {
			playerSkill.PlayerGenerateSkill(skill);
		}
		playerSkill.PlayerGenerateSkillAnimation();
	}

	private void EndSkillCallBack(Movie movie, LWF.Button button) {
		GamePlayController.Instance.manageUI.SetSkillPanel(false);
		sortingOrder = IDLE_SORT_LAYER;
		onSKill = false;
		onGuardiansBuff = false;
		// A pending guardian buff replaces going idle and the enemy death check.
		if (onGenerateGuardiansBuff) {
			// The buff won at the gamble is the hero's; the next one (if any) plays its own animation.
			onGenerateGuardiansBuff = false;
			attribute.AddBuffList(buffGuardians);
			playerSkill.BuffFromGuardians();
			return;
		}
		SetIdle();
		GamePlayController.Instance.enemyCharacterObj.CheckDeathWithOutFlow();
	}

	public void SetHurtDamage(int damage, bool critical) {
		hurtDamage = damage;
		hurtCritical = critical;
		// The damage is applied later, when the hurt animation fires on_hurt.
		HurtAnimation();
	}

	public override void Hurt() {
		// Hp never drops below 0.
		attribute.hp = Mathf.Max(0, (int)attribute.hp - hurtDamage);
		ShowNumeric(hurtDamage, GemType.None, hurtCritical);
		GamePlayController.Instance.manageUI.SetBarUI();
		hurtDamage = 0;
		hurtCritical = false;
	}

	public override void OnHurtCallBack(Movie movie, LWF.Button button) {
		Hurt();
	}

	public override void EndHurtCallBack(Movie movie, LWF.Button button) {
		// A dead hero is not set idle, so CheckDeath can play the death animation.
		if (attribute.hp > 0) {
			SetIdle();
		}
		if (isDebuffHurt) {
			isDebuffHurt = false;
			playerSkill.DebuffPushPop();
		}
	}

	/// <summary>
	/// Spawns a floating number under damageNode; the gem type tells DamageActionScript which kind
	/// of number it is, heal or damage.
	/// </summary>
	private void ShowNumeric(int value, GemType gemType, bool critical) {
		GameObject obj = MonoSingleton<GameObjectUtil>.Instance.AddChild(damageNode, damagePrefab);
		DamageActionScript damageActionScript = obj.GetComponent<DamageActionScript>();
		damageActionScript.SetDamageNumeric(value, gemType);
		if (critical) {
			damageActionScript.SetCritical();
		}
	}

	/// <summary>
	/// Either plays the death animation, whose end reports a loss through SetResult(false), or lets
	/// the turn's sequence go on.
	/// </summary>
	public void CheckDeath() {
		if (attribute.hp <= 0) {
			GamePlayController.Instance.isPlayerDeath = true;
			DeathAnimation();
		} else {
			GamePlayController.Instance.GamePlayGenerateSequenceQueue();
		}
	}

	public override void EndDeathCallBack(Movie movie, LWF.Button button) {
		GamePlayController.Instance.SetResult(false);
	}

	public void RevivePlayer(float percent) {
		GamePlayController.Instance.isPlayerDeath = false;
		// E.g. maxHp 500 revived at 30 percent gives 150 hp.
		attribute.hp = Mathf.RoundToInt(attribute.maxHp * (percent / 100f));
		GamePlayController.Instance.manageUI.SetBarUI();
		SetIdle();
		GamePlayController.Instance.GamePlayGenerateSequenceQueue();
	}
	#endregion

	#region Stage
	public void SetWin() {
		foreach (Movie movie in attached_movies) {
			movie.GotoLabel("Win");
			movie.Play();
		}
	}

	// Leaves the front for the friend or a guardian, and comes back.
	public void StepOut() {
		sortingOrder = STEP_OUT_SORT_LAYER;
	}

	public void StepIn() {
		sortingOrder = IDLE_SORT_LAYER;
		SetIdle();
	}
	#endregion
}
