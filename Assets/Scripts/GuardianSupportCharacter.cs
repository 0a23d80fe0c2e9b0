/*
 * Runs a support guardian's LWF animation and combat hooks. SetGuardian picks the guardian's asset
 * bundle, and LoadResource loads the animation from it. When loading finishes, load_callback
 * attaches a movie, wires its animation events to attack, buff, effect and sound handlers, and
 * plays Move_back. The isGuardianSupportAttack flag is set by AttackAnimation (true) or
 * SkillAnimation (false). It decides what the hit and end-of-attack events do. A support run
 * chains by event: Move_dash ends in run_in_complete, which starts the attack, and
 * run_out_complete may start the next support.
 */
using UnityEngine;
using System;

public class GuardianSupportCharacter : GuardianCharacter {

	public int index;

	public int idleSortLayer;

	public GuardianSupportCharacter () {
	}

	/// <summary>
	/// Call this before anything else: it sets guardian and linkage_name, which load_callback and
	/// the damage code read later.
	/// </summary>
	public void SetGuardian (Guardians guardianValue) {
		sortingLayerName = "Default";

		guardian = guardianValue;
		linkage_name = guardian.linkage_name;
		AssetBundleModelContainer container = Main.AssetBundleManager.modelContainer;
		// The bundle is looked up by the guardian's assetBundlePathID, and the loaders below read
		// from it.
		AssetBundle bundle = container.GetAssetBundleByID (guardian.assetBundlePathID).www.assetBundle;

		SetPathCharacter (guardian.pathByte, guardian.pathTexture, bundle);
	}

	public override void SetPathCharacter (string pathByte, string pathTexture, AssetBundle bundle) {
		LoadResource (pathByte, pathTexture, bundle);
	}

	void LoadResource (string pathByte, string pathTexture, AssetBundle bundle) {
		guardianSkill = gameObject.GetComponent<GuardianSkill> ();

		// Both loaders capture this bundle and turn an LWF resource name into a fixed path in it,
		// with .bytes for data and .png for textures.
		LWFObject.SetLoader (
			(string name) => {
				TextAsset ta = (TextAsset) bundle.LoadAsset<TextAsset>("assets/assetbundles/assetdata/"+name+".bytes");
				byte[] bt = ta.bytes;
				return bt;
			},
			(string name) => {
				return bundle.LoadAsset<Texture2D>("assets/assetbundles/assetdata/"+name+".png");
			},
			null
		);
		// load_callback runs once loading completes and does the rest of the setup.
		Load (pathByte, pathTexture, string.Empty, 0, 1f, 0, null, null, true, false, null, load_callback);
	}

	public void load_callback(LWFObject lwfobj) {

		// Without a loaded lwf, nothing is attached or wired.
		if (Extensions.IsNotNull (lwf)) {
			// Each instance is named linkage_name plus the current count, e.g. "name0" then
			// "name1", so repeated attaches get distinct names.
			LWF.Movie attached_m = lwf.rootMovie.AttachMovie (linkage_name, linkage_name + attached_movies.Count.ToString (), -1, false, null, null, null, null, null, null);

			if (Extensions.IsNotNull (attached_m)) {
				attached_movies.Add (attached_m);

				// Handlers are registered only when the attach succeeded, so a failed attach
				// leaves the guardian deaf to every event.
				lwf.AddEventHandler ("end_of_atk",EndAttackCallback);
				lwf.AddEventHandler ("hit_monster",HitMonsterCallBack);

				lwf.AddEventHandler ("run_in_complete", PetAnimRunIncomplete);
				lwf.AddEventHandler ("run_out_complete", PetAnimRunOutcomplete);

				lwf.AddEventHandler ("buff_character_heal", BuffPlayerHeal);
				lwf.AddEventHandler ("buff_character_recoverGem", BuffPlayerRecoverGem);
				lwf.AddEventHandler ("buff_character_recoverPlayer", BuffPlayerRecoverPlayer);
				lwf.AddEventHandler ("buff_character_atkUp", BuffPlayerAtkUp);
				lwf.AddEventHandler ("buff_character_shield", BuffPlayerShield);
				lwf.AddEventHandler ("buff_character_overdrive", BuffPlayerOverDrive);
				lwf.AddEventHandler ("debuff_enemy_slow", DeBuffEnemySlow);
				lwf.AddEventHandler ("debuff_enemy_poison", DeBuffEnemyPoison);

				lwf.AddEventHandler ("effect_heal", animationEffect1);
				lwf.AddEventHandler ("effect_hit_light", animationEffect2);
				lwf.AddEventHandler ("effect_hit_light2", animationEffect3);
				lwf.AddEventHandler ("effect_fire1", animationEffect6);
				lwf.AddEventHandler ("effect_fire2", animationEffect7);
				lwf.AddEventHandler ("effect_fire3", animationEffect8);
				lwf.AddEventHandler ("effect_water1", animationEffect9);
				lwf.AddEventHandler ("effect_water2", animationEffect10);
				lwf.AddEventHandler ("effect_water3", animationEffect11);
				lwf.AddEventHandler ("effect_protect", animationEffect12);
				lwf.AddEventHandler ("effect_power_up", animationEffect13);
				lwf.AddEventHandler ("effect_stun_slash", animationEffect14);
				lwf.AddEventHandler ("effect_thunder1", animationEffect15);
				lwf.AddEventHandler ("effect_thunder2", animationEffect16);
				lwf.AddEventHandler ("effect_thunder3", animationEffect17);
				lwf.AddEventHandler ("effect_slow", animationEffect18);

				lwf.AddEventHandler ("sound_Btn1", SoundBtn1CallBack);
				lwf.AddEventHandler ("sound_EFS_slash3", SoundEfsSlash3CallBack);
				lwf.AddEventHandler ("sound_EFS_explosion1", SoundEfsExplosion1CallBack);
				lwf.AddEventHandler ("sound_EFS_explosion2", SoundEfsExplosion2CallBack);
				lwf.AddEventHandler ("sound_EFS_explosion3", SoundEfsExplosion3CallBack);
				lwf.AddEventHandler ("sound_EFS_charge1", SoundEfsCharge1CallBack);
				lwf.AddEventHandler ("sound_EFS_charge3", SoundEfsCharge1CallBack);
				lwf.AddEventHandler ("sound_EFS_speed", SoundEfsSpeedCallBack);
				lwf.AddEventHandler ("sound_EFS_boom1", SoundEfsBoom1CallBack);
				lwf.AddEventHandler ("sound_EFS_boom2", SoundEfsBoom2CallBack);
				lwf.AddEventHandler ("sound_EFS_light_shot", SoundEfsLightShotCallBack);
				lwf.AddEventHandler ("sound_EFS8x3", SoundEfs8x3CallBack);
				lwf.AddEventHandler ("sound_EFS5x4", SoundEfs5x4CallBack);
				lwf.AddEventHandler ("sound_EFS_spark1", SoundEfsSpark1CallBack);
				lwf.AddEventHandler ("sound_EFS_dash1", SoundEfsDash1CallBack);
				lwf.AddEventHandler ("sound_EFS_fire1", SoundEfsFire1CallBack);
				lwf.AddEventHandler ("sound_EFS_fire2", SoundEfsFire2CallBack);
				lwf.AddEventHandler ("sound_EFS_impact2", SoundEfsImpact2CallBack);
			}

			// Runs even when the attach failed; with no attached movies it plays nothing.
			transitionOut ();
		}

	}

	/// <summary>
	/// Foreground layer at order 100 draws the guardian above the default layer during its run;
	/// Move_dash ends in run_in_complete.
	/// </summary>
	public override void transitionIn () {
		sortingLayerName = "Foreground";
		sortingOrder = 100;
		foreach (LWF.Movie movieValue in attached_movies) {
			movieValue.GotoLabel ("Move_dash");
			movieValue.Play ();
		}

	}

	public override void transitionOut () {
		foreach (LWF.Movie movieValue in attached_movies) {
			movieValue.GotoLabel ("Move_back");
			movieValue.Play ();
		}
	}

	/// <summary>
	/// Reaching the end of the run-in starts the support attack itself.
	/// </summary>
	void PetAnimRunIncomplete (LWF.Movie movie, LWF.Button button) {
		AttackAnimation (0);
	}

	void PetAnimRunOutcomplete (LWF.Movie movie, LWF.Button button) {
		// Only the last support asks manageGuardian to generate the next support attack, so
		// supports play one after another.
		if(MonoInstance<GamePlayController>.Instance.manageGuardian.isLastSupport)
		{
			MonoInstance<GamePlayController>.Instance.manageGuardian.GenerateGuardianSupportAttack();
		}

		// Returns the guardian to the Default layer and stops the movie once it has run out.
		sortingLayerName = "Default";
		movie.Stop ();
	}

	public override void SkillAnimation (int number = 0) {
		sortingLayerName = "Foreground";
		sortingOrder = 100;
		MonoInstance<GamePlayController>.Instance.manageUI.SetSkillPanel (true);
		// False routes HitMonsterCallBack and EndAttackCallback down the skill path.
		isGuardianSupportAttack = false;
		foreach (LWF.Movie movieValue in attached_movies) {
			movieValue.GotoLabel ("Skill1");
			movieValue.Play ();
		}
	}

	public override void AttackAnimation (int number = 0)
	{
		sortingLayerName = "Foreground";
		sortingOrder = 100;
		// True routes hit and end events down the support-attack path.
		isGuardianSupportAttack = true;
		foreach (LWF.Movie movieValue in attached_movies) {
			movieValue.GotoLabel ("Attack1");
			movieValue.Play ();
		}
	}

	/// <summary>
	/// Example: base 100 with Guardian Burst value 150 gives 150; an element percent of 120 gives
	/// 180; a parallax fraction of 0.1 gives 18, so the roll is 162 to 179; a bonusAttack of 100
	/// keeps it.
	/// </summary>
	public override int CalculateAttackSupport (int baseAttack) {
		Debug.Log ("GuardianSupportCharacter CalculateAttackSupport baseAttack :: " + baseAttack);
		int attackResult = baseAttack;

		//guardian burst
		Skill activePassiveSkill = Main.GameManager.player.playerSkillModel.GetSpacialPassive ("Guardian Burst");
		if (Extensions.IsNotNull (activePassiveSkill)) {
			// Burst replaces the attack with value percent of it, so a value under 100 lowers it.
			attackResult = Mathf.RoundToInt (attackResult * (activePassiveSkill.sl.value / 100f));
		}
		Debug.Log ("GuardianSupportCharacter CalculateAttackSupport atk after Guardian Burst :: " + attackResult);

		//guardian element
		float elementPercent = 0;
		activePassiveSkill = Main.GameManager.player.playerSkillModel.GetSpacialPassive ("Guardian Elemental");
		if (Extensions.IsNotNull (activePassiveSkill)) {
			elementPercent = Main.ElementManager.modelContainer.GetGuardianAttackDamagePercent (
				guardian, MonoInstance<GamePlayController>.Instance.enemyCharacterObj.enemyObj, activePassiveSkill.sl.value);
		} else {
			// Without Guardian Elemental, 100 is passed in its place.
			elementPercent = Main.ElementManager.modelContainer.GetGuardianAttackDamagePercent (
				guardian, MonoInstance<GamePlayController>.Instance.enemyCharacterObj.enemyObj, 100);
		}
		Debug.Log ("GuardianSupportCharacter CalculateAttackSupport elementPercent :: " + elementPercent);
		attackResult = Mathf.RoundToInt (attackResult * (elementPercent / 100f));
		Debug.Log ("GuardianSupportCharacter CalculateAttackSupport atk after Elemental :: " + attackResult);

		// The parallax percent is multiplied in directly, so it acts as a fraction of the attack.
		int attackParallax = Mathf.RoundToInt(attackResult * Main.GameManager.playerStatusCalculation.GetAttackParallaxPercent (attackResult));
		Debug.Log("GuardianSupportCharacter CalculateAttackSupport attackParallax :: " + attackParallax);
		// The integer Random.Range excludes its maximum, so the roll falls between attackResult
		// minus parallax and one below attackResult; with zero parallax both bounds match and the
		// value is kept.
		attackResult = UnityEngine.Random.Range (attackResult - attackParallax, attackResult);

		// bonusAttack is read as a percentage, so 100 leaves the value unchanged.
		attackResult = Mathf.RoundToInt (attackResult * ((float)MonoInstance<GamePlayController>.Instance.playerAttribute.bonusAttack / 100f));
		Debug.Log("GuardianSupportCharacter CalculateAttackSupport atk Value:: " + attackResult);
		return attackResult;
	}

	public override void HitMonsterCallBack (LWF.Movie movie, LWF.Button button) {

		if (isGuardianSupportAttack) {
			guardianSkill.AttackSupport (CalculateAttackSupport ((int)guardian.guardianLevel.attackDamage));
		} else {
			// The skill value is used by default, but a Buff-type skill deals the guardian's
			// attackDamage instead; both cases are sent as SkillType.Attack.
			int effectedValue = (int)guardian.guardianLevel.guardianSkillData.value;

			if(guardian.guardianLevel.guardianSkillData.type == SkillType.Buff) {
				effectedValue = (int)guardian.guardianLevel.attackDamage;
			}

			guardianSkill.PetUsingSkill (SkillType.Attack, effectedValue);
		}
		// The attack sound plays on both paths.
		Main.SoundManager.PlaySFXFromEnum(SoundManager.SfxName.AttackSound1, false);
	}

	public override void EndAttackCallback (LWF.Movie movie, LWF.Button button) {

		// A support attack leaves by running out, which leads to run_out_complete; a skill instead
		// goes idle, ends the guardian attack, steps the player back in and hides the skill panel.
		if (isGuardianSupportAttack) {
			transitionOut ();
		} else {
			SetIdle ();
			MonoInstance<GamePlayController>.Instance.manageGuardian.AttackEnd ();
			MonoInstance<GamePlayController>.Instance.playerCharacterObj.StepIn ();
			MonoInstance<GamePlayController>.Instance.manageUI.SetSkillPanel (false);
		}
	}
}
