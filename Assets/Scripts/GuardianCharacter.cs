/*
 * Drives a guardian companion on top of the Character base. Init finds the start position and
 * asset bundle for a guardian, LoadResource points the LWF loader at that bundle and starts
 * loading, and load_callback attaches the guardian's movie, hooks named animation events to
 * handler methods, then plays the dash-in. After that the animation timeline drives gameplay: each
 * event it raises calls a buff, gem-change, debuff, effect or damage handler, which acts on the
 * player, enemy or guardian manager held by GamePlayController.Instance. isGuardianSupportAttack
 * is set by SkillAnimation or AttackAnimation and read later by HitMonsterCallBack and
 * EndAttackCallback, so the animation that started last decides how a hit is scored and how the
 * turn ends.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using LWF;

public class GuardianCharacter : Character
{
	public const int IDLE_SORT_LAYER = 1;
	[HideInInspector]
	public GuardianSkill guardianSkill;
	public GameObject damageNode;
	public GameObject damagePrefab;

	/// <summary>
	/// True after AttackAnimation (support attack) and false after SkillAnimation.
	/// HitMonsterCallBack and EndAttackCallback branch on it, so it must be set before the timeline
	/// reaches hit_monster or end_of_atk.
	/// </summary>
	public bool isGuardianSupportAttack;

	public delegate void OnTransitionComplete();
	/// <summary>
	/// Raised by PetAnimRunIncomplete and PetAnimRunOutcomplete when the timeline fires
	/// run_in_complete or run_out_complete. Both are null-checked first, so having no subscriber is
	/// allowed.
	/// </summary>
	public event OnTransitionComplete OnTransitionInComplete;
	public event OnTransitionComplete OnTransitionOutComplete;

	public Guardians guardian;

	private bool _isRunning;

	public void Init(Guardians guardianValue){
		// Reads the parent's position, so the object must already sit under a parent.
		// goingToPosition is 1.5 units left of it: a start of (3, 0, 0) gives (1.5, 0, 0).
		startPosition 		= transform.parent.position;
		goingToPosition 	= new Vector3(startPosition.x-1.5f,startPosition.y,startPosition.z);
		guardian			= guardianValue;
		linkage_name 		= guardian.linkage_name;
		// The bundle comes from the download already held by the bundle manager for the guardian's
		// assetBundlePathID. It is passed on so both loader delegates can read from it.
		AssetBundle bundle 	= Main.AssetBundleManager.modelContainer.GetAssetBundleByID(guardian.assetBundlePathID).www.assetBundle;
		SetPathCharacter(guardian.pathByte,guardian.pathTexture,bundle);
	}

	/// <summary>
	/// Being virtual, a subclass can replace how loading starts. The base version goes straight to
	/// LoadResource with the same arguments.
	/// </summary>
	public virtual void SetPathCharacter(string pathByte,string pathTexture, AssetBundle bundle)
	{
		LoadResource(pathByte,pathTexture,bundle);
	}

    public bool isRunning {

        get {
            return this._isRunning;
        }
        set {
            this._isRunning = value;
        }
    }

	void LoadResource(string pathByte,string pathTexture, AssetBundle bundle) {
		// Cached here because LeechEnemy, HitMonsterCallBack and healMonsterCallBack all call into
		// this component.
		guardianSkill = gameObject.GetComponent<GuardianSkill> ();
		// Both delegates capture the bundle and turn a resource name into a path inside it. A name
		// "guardian" is read as assets/assetbundles/assetdata/guardian.bytes for data and the same
		// path with .png for the texture. The loader must be set before Load below asks for
		// resources.
		LWFObject.SetLoader(delegate(string name) {
			return bundle.LoadAsset<TextAsset>("assets/assetbundles/assetdata/" + name + ".bytes").bytes;
		}, delegate (string name) {
			return bundle.LoadAsset<Texture2D>("assets/assetbundles/assetdata/" + name + ".png");
		}, null);
		// load_callback is passed as the completion callback, so event wiring and the first
		// transition only happen once loading finishes.
		Load(
			pathByte,
			pathTexture,
			string.Empty,
			0f,
			1.0f,
			0,
			null,
			null,
			true,
			false,
			null,
			load_callback,
			null,
			null,
			null,
			null
		);
	}

	public void load_callback(LWFObject lwfobj) {
		// The attached instance name appends the current count of attached_movies, so the first
		// attach is named linkage_name + "0" and later ones stay distinct.
		if (lwf.IsNotNull()) {
			LWF.Movie mMovieAsset = lwf.rootMovie.AttachMovie(
				linkage_name, linkage_name+attached_movies.Count.ToString());
			// Handlers are registered only when the attach succeeded. Without them, no hit, buff,
			// effect or transition event from the timeline would reach this object.
			if(mMovieAsset.IsNotNull())
			{
				attached_movies.Add(mMovieAsset);
				lwf.AddEventHandler("end_of_atk",EndAttackCallback);
				lwf.AddEventHandler("hit_monster", HitMonsterCallBack);
				lwf.AddEventHandler("run_in_complete", PetAnimRunIncomplete);
				lwf.AddEventHandler("run_out_complete", PetAnimRunOutcomplete);
				lwf.AddEventHandler("buff_character_heal",BuffPlayerHeal);
				lwf.AddEventHandler("buff_character_recoverGem",BuffPlayerRecoverGem);
				lwf.AddEventHandler("buff_character_recoverPlayer",BuffPlayerRecoverPlayer);
				lwf.AddEventHandler("buff_character_atkUp",BuffPlayerAtkUp);
				lwf.AddEventHandler("buff_character_criUp",BuffPlayerCriticalBuff);
				lwf.AddEventHandler("buff_character_coinUp",BuffPlayerCoinBuff);
				lwf.AddEventHandler("buff_character_shield",BuffPlayerShield);
				lwf.AddEventHandler("buff_character_overdrive",BuffPlayerOverDrive);
				lwf.AddEventHandler("change_gem_heal_attack",ChangeGemHealToAttack);
				lwf.AddEventHandler("change_gem_attack_heal",ChangeGemAttackToHeal);
				lwf.AddEventHandler("change_gem_heal_coin",ChangeGemHealToCoin);
				lwf.AddEventHandler("debuff_enemy_slow",DeBuffEnemySlow);
				lwf.AddEventHandler("debuff_enemy_poison",DeBuffEnemyPoison);
				lwf.AddEventHandler("enemy_leech",LeechEnemy);
				lwf.AddEventHandler("effect_heal", animationEffect1);
				lwf.AddEventHandler("effect_hit_light", animationEffect2);
				lwf.AddEventHandler("effect_hit_light2", animationEffect3);
				lwf.AddEventHandler("effect_revive", animationEffect4);
				lwf.AddEventHandler("effect_rune_heart", animationEffect5);
				lwf.AddEventHandler("effect_fire1", animationEffect6);
				lwf.AddEventHandler("effect_fire2", animationEffect7);
				lwf.AddEventHandler("effect_fire3", animationEffect8);
				lwf.AddEventHandler("effect_water1", animationEffect9);
				lwf.AddEventHandler("effect_water2", animationEffect10);
				lwf.AddEventHandler("effect_water3", animationEffect11);
				lwf.AddEventHandler("effect_protect", animationEffect12);
				lwf.AddEventHandler("effect_power_up", animationEffect13);
				lwf.AddEventHandler("effect_stun_slash", animationEffect14);
				lwf.AddEventHandler("effect_thunder1", animationEffect15);
				lwf.AddEventHandler("effect_thunder2", animationEffect16);
				lwf.AddEventHandler("effect_thunder3", animationEffect17);
				lwf.AddEventHandler("effect_slow", animationEffect18);
				lwf.AddEventHandler("effect_recovery", animationEffect19);
				lwf.AddEventHandler("sound_Btn1", SoundBtn1CallBack);
				lwf.AddEventHandler("sound_EFS_slash3", SoundEfsSlash3CallBack);
				lwf.AddEventHandler("sound_EFS_explosion1", SoundEfsExplosion1CallBack);
				lwf.AddEventHandler("sound_EFS_explosion2", SoundEfsExplosion2CallBack);
				lwf.AddEventHandler("sound_EFS_explosion3", SoundEfsExplosion3CallBack);
				lwf.AddEventHandler("sound_EFS_charge1", SoundEfsCharge1CallBack);
				lwf.AddEventHandler("sound_EFS_charge3", SoundEfsCharge1CallBack);
				lwf.AddEventHandler("sound_EFS_speed", SoundEfsSpeedCallBack);
				lwf.AddEventHandler("sound_EFS_boom1", SoundEfsBoom1CallBack);
				lwf.AddEventHandler("sound_EFS_boom2", SoundEfsBoom2CallBack);
				lwf.AddEventHandler("sound_EFS_light_shot", SoundEfsLightShotCallBack);
				lwf.AddEventHandler("sound_EFS8x3", SoundEfs8x3CallBack);
				lwf.AddEventHandler("sound_EFS5x4", SoundEfs5x4CallBack);
				lwf.AddEventHandler("sound_EFS_spark1", SoundEfsSpark1CallBack);
				lwf.AddEventHandler("sound_EFS_dash1", SoundEfsDash1CallBack);
				lwf.AddEventHandler("sound_EFS_fire1", SoundEfsFire1CallBack);
				lwf.AddEventHandler("sound_EFS_fire2", SoundEfsFire2CallBack);
				lwf.AddEventHandler("sound_EFS_impact2", SoundEfsImpact2CallBack);
				lwf.AddEventHandler("sound_EFS_thunder2", SoundEfsThunder2CallBack);
			}
		}
		// Runs even when lwf or the attach was missing. In that case attached_movies may be empty
		// and transitionIn plays nothing, so run_in_complete never fires.
		transitionIn();
	}

	/// <summary>
	/// Sends every attached movie to the "Move_dash" label. The end of that animation is expected
	/// to raise run_in_complete, which reaches PetAnimRunIncomplete.
	/// </summary>
	public virtual void transitionIn() {
		foreach(var mMovieAsset in attached_movies) {
			mMovieAsset.GotoLabel ("Move_dash");
			mMovieAsset.Play ();
		}
	}

	/// <summary>
	/// Mirrors transitionIn with the "Move_back" label. Its run_out_complete event, when raised,
	/// reaches PetAnimRunOutcomplete.
	/// </summary>
	public virtual void transitionOut() {
		foreach(var mMovieAsset in attached_movies) {
			mMovieAsset.GotoLabel ("Move_back");
			mMovieAsset.Play ();
		}
	}

	#region Callback from animation

	//pet skill
	public void LeechEnemy(LWF.Movie movie, Button button){
		// The guardian's skill value is truncated to int and handed to the skill component. Every
		// handler below reads from this same guardianSkillData.
		guardianSkill.LeechForPalyer((int)guardian.guardianLevel.guardianSkillData.value);
	}

	public void ChangeGemHealToAttack(LWF.Movie movie, Button button){
		// Passes the truncated skill value with a source and a target gem type. The two handlers
		// after this one differ only in the type pair.
		GamePlayController.Instance.RandomGemTypeToType(
			(int)guardian.guardianLevel.guardianSkillData.value,GemType.PotionGem,GemType.AttackGem
		);
	}

	public void ChangeGemAttackToHeal(LWF.Movie movie, Button button){
		GamePlayController.Instance.RandomGemTypeToType(
			(int)guardian.guardianLevel.guardianSkillData.value,GemType.AttackGem,GemType.PotionGem
		);
	}

	public void ChangeGemHealToCoin(LWF.Movie movie, Button button){
		GamePlayController.Instance.RandomGemTypeToType(
			(int)guardian.guardianLevel.guardianSkillData.value,GemType.PotionGem,GemType.CoinGem
		);
	}

	public void BuffPlayerHeal(LWF.Movie movie, Button button){

		// The buff is built from the skill data's value, turn and frequency, each cast to int.
		// Cure, PowerUp, CriticalBuff, CoinBuff and OverDrive below follow the same pattern and
		// differ only in the name strings.
		Skill _buff = new Skill("Heal","Heal",1,1,(int)guardian.guardianLevel.guardianSkillData.value,
			(int)guardian.guardianLevel.guardianSkillData.turn,(int)guardian.guardianLevel.guardianSkillData.frequency
		);

		GamePlayController.Instance.playerAttribute.AddGuardiansBuff(_buff);
        // Flags the player object so it knows a guardian buff was applied; every buff handler sets
        // it after adding the buff.
        GamePlayController.Instance.playerCharacterObj.onGuardiansBuff = true;
	}


	public void BuffPlayerRecoverGem(LWF.Movie movie, Button button){
		GamePlayController.Instance.RocoverCurseGemToNormal((int)guardian.guardianLevel.guardianSkillData.value);
	}

	public void BuffPlayerRecoverPlayer(LWF.Movie movie, Button button){
		Skill _buff = new Skill(
			"Cure","Cure",1,1,(int)guardian.guardianLevel.guardianSkillData.value,
			(int)guardian.guardianLevel.guardianSkillData.turn,
			(int)guardian.guardianLevel.guardianSkillData.frequency
		);

		GamePlayController.Instance.playerAttribute.AddGuardiansBuff(_buff);
        GamePlayController.Instance.playerCharacterObj.onGuardiansBuff = true;
	}

	public void BuffPlayerAtkUp(LWF.Movie movie, Button button){
		Skill _buff = new Skill(
			"PowerUp","PowerUp",1,1,
			(int)guardian.guardianLevel.guardianSkillData.value,
			(int)guardian.guardianLevel.guardianSkillData.turn,
			(int)guardian.guardianLevel.guardianSkillData.frequency
		);

		GamePlayController.Instance.playerAttribute.AddGuardiansBuff(_buff);
        GamePlayController.Instance.playerCharacterObj.onGuardiansBuff = true;
	}

	public void BuffPlayerCriticalBuff(LWF.Movie movie, Button button){
		Skill _buff = new Skill("CriticalBuff","CriticalBuff",1,1,(int)guardian.guardianLevel.guardianSkillData.value,
			(int)guardian.guardianLevel.guardianSkillData.turn,(int)guardian.guardianLevel.guardianSkillData.frequency
		);

		GamePlayController.Instance.playerAttribute.AddGuardiansBuff(_buff);
        GamePlayController.Instance.playerCharacterObj.onGuardiansBuff = true;
	}

	public void BuffPlayerCoinBuff(LWF.Movie movie, Button button){
		Skill _buff = new Skill(
			"CoinBuff","CoinBuff",1,1,
			(int)guardian.guardianLevel.guardianSkillData.value,
			(int)guardian.guardianLevel.guardianSkillData.turn,
			(int)guardian.guardianLevel.guardianSkillData.frequency
		);

		GamePlayController.Instance.playerAttribute.AddGuardiansBuff(_buff);
        GamePlayController.Instance.playerCharacterObj.onGuardiansBuff = true;
	}

	public void BuffPlayerShield(LWF.Movie movie, Button button){
		// Unlike the other buffs, the shield is fetched from the skill manager by ID 4 rather than
		// constructed. The guardian's value is written into its level field instead of being
		// passed to a constructor.
		Skill _buff = Main.SkillManager.modelContainer.GetSkillFromID(4);
		_buff.level = (int)guardian.guardianLevel.guardianSkillData.value;

        GamePlayController.Instance.playerAttribute.AddGuardiansBuff(_buff);
        GamePlayController.Instance.playerCharacterObj.onGuardiansBuff = true;
	}

	public void BuffPlayerOverDrive(LWF.Movie movie, Button button){
		Skill _buff = new Skill(
			"OverDrive","OverDrive",1,1,
			(int)guardian.guardianLevel.guardianSkillData.value,
			(int)guardian.guardianLevel.guardianSkillData.turn,
			(int)guardian.guardianLevel.guardianSkillData.frequency
		);

		GamePlayController.Instance.playerAttribute.AddGuardiansBuff(_buff);
        GamePlayController.Instance.playerCharacterObj.onGuardiansBuff = true;
	}



	public void DeBuffEnemySlow(LWF.Movie movie, Button button){
		// Slow is applied by passing the skill value to the enemy's IncressTurn rather than by
		// adding a debuff entry.
		GamePlayController.Instance.enemyCharacterObj.IncressTurn(
			(int)guardian.guardianLevel.guardianSkillData.value
		);
	}

	public void DeBuffEnemyPoison(LWF.Movie movie, Button button){
		// The third constructor argument is 3 here, where the player buffs use 1.
		Skill _deBuff = new Skill(
			"Poison","Poison",3,1,(int)guardian.guardianLevel.guardianSkillData.value,
			(int)guardian.guardianLevel.guardianSkillData.turn,
			(int)guardian.guardianLevel.guardianSkillData.frequency
		);

		// A clone of the poison skill is added to the enemy's deBuffList, not the instance built
		// above.
		GamePlayController.Instance.enemyCharacterObj.deBuffList.Add(
			(Skill)_deBuff.Clone()
		);
	}

	/// <summary>
	/// Each effect handler sets a label on the enemy's effect object and then calls SetEffect, so
	/// the label must be set first. The label usually matches the event name without its "effect_"
	/// prefix.
	/// </summary>
	public void animationEffect1(LWF.Movie movie, Button button){
		GamePlayController.Instance.enemyCharacterObj.effect.SetLabelName("efx_heal");
		GamePlayController.Instance.enemyCharacterObj.effect.SetEffect();
	}
	public void animationEffect2(LWF.Movie movie, Button button){
		GamePlayController.Instance.enemyCharacterObj.effect.SetLabelName("efx_hit_light");
		GamePlayController.Instance.enemyCharacterObj.effect.SetEffect();
	}
	public void animationEffect3(LWF.Movie movie, Button button){
		GamePlayController.Instance.enemyCharacterObj.effect.SetLabelName("efx_hit_light2");
		GamePlayController.Instance.enemyCharacterObj.effect.SetEffect();
	}
	public void animationEffect4(LWF.Movie movie, Button button){
	}
	public void animationEffect5(LWF.Movie movie, Button button){
	}
	public void animationEffect6(LWF.Movie movie, Button button){
		GamePlayController.Instance.enemyCharacterObj.effect.SetLabelName("efx_fire1");
		GamePlayController.Instance.enemyCharacterObj.effect.SetEffect();
	}
	public void animationEffect7(LWF.Movie movie, Button button){
		GamePlayController.Instance.enemyCharacterObj.effect.SetLabelName("efx_fire2");
		GamePlayController.Instance.enemyCharacterObj.effect.SetEffect();
	}
	public void animationEffect8(LWF.Movie movie, Button button){
		GamePlayController.Instance.enemyCharacterObj.effect.SetLabelName("efx_fire3");
		GamePlayController.Instance.enemyCharacterObj.effect.SetEffect();
	}
	public void animationEffect9(LWF.Movie movie, Button button){
		GamePlayController.Instance.enemyCharacterObj.effect.SetLabelName("efx_water1");
		GamePlayController.Instance.enemyCharacterObj.effect.SetEffect();
	}
	public void animationEffect10(LWF.Movie movie, Button button){
		GamePlayController.Instance.enemyCharacterObj.effect.SetLabelName("efx_water2");
		GamePlayController.Instance.enemyCharacterObj.effect.SetEffect();
	}
	public void animationEffect11(LWF.Movie movie, Button button){
		GamePlayController.Instance.enemyCharacterObj.effect.SetLabelName("efx_water3");
		GamePlayController.Instance.enemyCharacterObj.effect.SetEffect();
	}
	public void animationEffect12(LWF.Movie movie, Button button){
		GamePlayController.Instance.enemyCharacterObj.effect.SetLabelName("efx_protect");
		GamePlayController.Instance.enemyCharacterObj.effect.SetEffect();
	}
	public void animationEffect13(LWF.Movie movie, Button button){
		GamePlayController.Instance.enemyCharacterObj.effect.SetLabelName("efx_power_up");
		GamePlayController.Instance.enemyCharacterObj.effect.SetEffect();
	}
	public void animationEffect14(LWF.Movie movie, Button button){
		GamePlayController.Instance.enemyCharacterObj.effect.SetLabelName("efx_bash_slash");
		GamePlayController.Instance.enemyCharacterObj.effect.SetEffect();
	}
	public void animationEffect15(LWF.Movie movie, Button button){
		GamePlayController.Instance.enemyCharacterObj.effect.SetLabelName("efx_thunder1");
		GamePlayController.Instance.enemyCharacterObj.effect.SetEffect();
	}
	public void animationEffect16(LWF.Movie movie, Button button){
		GamePlayController.Instance.enemyCharacterObj.effect.SetLabelName("efx_thunder2");
		GamePlayController.Instance.enemyCharacterObj.effect.SetEffect();
	}
	public void animationEffect17(LWF.Movie movie, Button button){
		GamePlayController.Instance.enemyCharacterObj.effect.SetLabelName("efx_thunder3");
		GamePlayController.Instance.enemyCharacterObj.effect.SetEffect();
	}
	public void animationEffect18(LWF.Movie movie, Button button){
		GamePlayController.Instance.enemyCharacterObj.effect.SetLabelName("efx_slow");
		GamePlayController.Instance.enemyCharacterObj.effect.SetEffect();
	}
	public void animationEffect19(LWF.Movie movie, Button button){
	}

	public void PetAnimRunIncomplete(LWF.Movie movie, Button button) { 
		// The guardian manager's AttackEnd runs before subscribers hear that the dash-in finished.
		GamePlayController.Instance.manageGuardian.AttackEnd();
		
		if(OnTransitionInComplete.IsNotNull()){
			OnTransitionInComplete.Invoke();
		}
	}

	public void PetAnimRunOutcomplete(LWF.Movie movie, Button button) {
		if(OnTransitionOutComplete.IsNotNull()){
			OnTransitionOutComplete.Invoke();
		}
	}

	public virtual void SkillAnimation(int number = 0)
	{
		// Sort order 100 on the Foreground layer draws the skill animation above other sprites.
		// EndAttackCallback resets it to 1 and closes the two UI states opened here.
		sortingLayerName	= "Foreground";
		sortingOrder 		= 100;
		GamePlayController.Instance.manageUI.SetSkillPanel(true);
		GamePlayController.Instance.manageUI.SetAnimatingUI(true);

		// False routes the coming hit_monster to the skill-damage path and end_of_atk to the full
		// turn cleanup.
		isGuardianSupportAttack = false;

		foreach (var mMovieAsset in attached_movies) {
			mMovieAsset.GotoLabel ("Skill1");
			mMovieAsset.Play ();
		}
	}

    public override void AttackAnimation(int number = 0)
	{
		// Support attacks keep sort order 1. The flag set below makes HitMonsterCallBack compute
		// damage through CalculateAttackSupport.
		sortingLayerName = "Foreground";
		sortingOrder = 1;

		isGuardianSupportAttack = true;

		foreach (var mMovieAsset in attached_movies) {
			mMovieAsset.GotoLabel ("Attack1");
			mMovieAsset.Play ();
		}
	}

	public void PetUseSkill(){
		// The player steps out first, and SkillAnimation starts 0.5 seconds later through the
		// coroutine. EndAttackCallback's StepIn reverses the step-out.
		GamePlayController.Instance.playerCharacterObj.StepOut();
		StartCoroutine(WaitForPlayerStepOut());
	}

	/// <summary>
	/// Scales base attack in order: Guardian Burst, then element, then a random drop of up to the
	/// parallax amount, then the player's attack bonus, rounding after each step. For example, base
	/// 100 with burst value 150 gives 150, and an element percent of 120 gives 180. A parallax
	/// fraction of 0.1 gives 18, so the roll falls in 162..179, and a bonusAttack of 100 leaves it
	/// unchanged.
	/// </summary>
	public virtual int CalculateAttackSupport(int baseAttack)
	{
        Debug.Log("GuardianCharacter CalculateAttackSupport baseAttack :: " + baseAttack);
        var atk = baseAttack;

		#region Guardian Skill
		Skill _burstSkill = Main.GameManager.player.playerSkillModel.GetSpacialPassive(
			"Guardian Burst"
		);

		if(_burstSkill.IsNotNull()){
            // The burst passive's value is a percentage: 150 multiplies by 1.5. Without the
            // passive, atk is left as is.
            atk = Mathf.RoundToInt(atk * (_burstSkill.sl.value / 100f));
		}
		Debug.Log("GuardianCharacter CalculateAttackSupport atk after Guardian Burst :: " + atk);

        float elementPercent = 0;
		Skill _elementalSkill = Main.GameManager.player.playerSkillModel.GetSpacialPassive(
			"Guardian Elemental"
		);

		if(_elementalSkill.IsNotNull()){
            elementPercent = Main.ElementManager.modelContainer.GetGuardianAttackDamagePercent(
				 guardian,GamePlayController.Instance.enemyCharacterObj.enemyObj,_elementalSkill.sl.value);
		}else{
            
			// With no elemental passive, 100 is passed in place of the passive's value.
			elementPercent = Main.ElementManager.modelContainer.GetGuardianAttackDamagePercent(guardian,GamePlayController.Instance.enemyCharacterObj.enemyObj,100);
		}
		Debug.Log("GuardianCharacter CalculateAttackSupport elementPercent :: " + elementPercent);

		atk = Mathf.RoundToInt(atk * (elementPercent / 100f));
		Debug.Log("GuardianCharacter CalculateAttackSupport atk after Elemental :: " + atk);

		#endregion

		//Attack Parallax Value
        int attackParallax = Mathf.RoundToInt(atk * Main.GameManager.playerStatusCalculation.GetAttackParallaxPercent(atk));
		Debug.Log("GuardianCharacter CalculateAttackSupport attackParallax :: " + attackParallax);

        // Unity's integer Random.Range excludes its maximum, so the result never reaches atk
        // unless attackParallax is 0, when both bounds are equal and atk comes back.
        atk = UnityEngine.Random.Range((atk - attackParallax), atk);

		//Buff ATK UP
		atk	= Mathf.RoundToInt(atk * ((float)GamePlayController.Instance.playerAttribute.bonusAttack / 100f));

		Debug.Log("GuardianCharacter CalculateAttackSupport atk Value:: " + atk);

		return atk;
	}

	/// <summary>
	/// Chooses damage by isGuardianSupportAttack and plays the attack sound on both paths.
	/// </summary>
	public override void HitMonsterCallBack(LWF.Movie movie, Button button)
	{
		if(isGuardianSupportAttack){
			// The support path scales the level's attackDamage through CalculateAttackSupport
			// before handing it to the skill component.
			guardianSkill.AttackSupport(CalculateAttackSupport((int)guardian.guardianLevel.attackDamage));

		}else{

			int damage = (int)guardian.guardianLevel.guardianSkillData.value;

			// On the skill path, damage is the skill value for Attack-type skills and otherwise
			// the level's attackDamage. Either way it is sent as SkillType.Attack.
			if((int)guardian.guardianLevel.guardianSkillData.type == (int)SkillType.Attack){
				damage = (int)guardian.guardianLevel.guardianSkillData.value;
			}else{
				damage = (int)guardian.guardianLevel.attackDamage;
			}

			guardianSkill.PetUsingSkill(SkillType.Attack,damage);
		}

		Main.SoundManager.PlaySFXFromEnum(SoundManager.SfxName.AttackSound1);
	}

	public void healMonsterCallBack(LWF.Movie movie, Button button)
	{
		// Unlike HitMonsterCallBack, passes the skill's own type along with its value.
		guardianSkill.PetUsingSkill(
			(SkillType)guardian.guardianLevel.guardianSkillData.type,
			(int)guardian.guardianLevel.guardianSkillData.value
		);
		Main.SoundManager.PlaySFXFromEnum(SoundManager.SfxName.AttackSound1);
	}

    public override void EndAttackCallback(LWF.Movie movie, Button button)
    {    
		// Resets the sort order raised to 100 by SkillAnimation, so the guardian draws at its
		// normal depth.
		sortingOrder 		= 1;
		sortingLayerName 	= "Foreground";

		// After a skill, control goes back to the player: the guardian turn ends, the player steps
		// back in, and the skill panel closes. The enemy's death is then checked, and finally the
		// animating UI is released.
		if(!isGuardianSupportAttack){
			
			GamePlayController.Instance.manageGuardian.AttackEnd();
			GamePlayController.Instance.playerCharacterObj.StepIn();
			GamePlayController.Instance.manageUI.SetSkillPanel(false);

			GamePlayController.Instance.enemyCharacterObj.CheckDeathWithOutFlow();

			GamePlayController.Instance.manageUI.SetAnimatingUI(false);

		}else if(GamePlayController.Instance.manageGuardian.isLastSupport){
			// For a support attack, the guardian manager's GenerateGuardianSupportAttack runs only
			// when its isLastSupport flag is true. Otherwise nothing more happens here beyond
			// going idle.
			GamePlayController.Instance.manageGuardian.GenerateGuardianSupportAttack();
		}
        SetIdle();
    }

	private IEnumerator WaitForPlayerStepOut(){
		// Half a second gives the player's StepOut time to play before the skill animation starts.
		yield return new WaitForSeconds(0.5f);
		SkillAnimation();
	}

	#endregion


}
