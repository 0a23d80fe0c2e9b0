/*
 * Runs the guardian (pet) side of gameplay: it builds one button per guardian, spawns the chosen
 * guardian under the player node, fills each guardian's mana gauge from gem matches and triggers
 * skills and chained support attacks. Init must run first; it fills the button list and, when at
 * least one guardian exists, clicks the first button. A click passes through OnClickActionPet,
 * which either fires the selected guardian's skill or swaps guardians: SwapGuardianOnScene waits
 * for the old guardian's transition-out and then MapGameObject spawns the new one. Mana flows in
 * through SetMana, SetManaAll and SetManaAllbyPercent and is kept on each button's Guardians data.
 * Support attacks are queued by SetGuardiansSupportAttack and drained one at a time by
 * GenerateGuardianSupportAttack.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class GuardianManageOnGamePlay
{
	/// <summary>
	/// Equals the 0.67 literal that the gauge math multiplies by, so a full mana pool fills the bar
	/// to 0.67 and not to 1.
	/// </summary>
	public const float MAX_GUARDIAN_GAGE_VALUE = 0.67f;

	/// <summary>
	/// Buttons are added in the same order as the player's guardian list, which ClickFromTutorial's
	/// index depends on.
	/// </summary>
	private List<GameObject> _GuardianButtonList = new List<GameObject>();

	private UI2DSprite _spriteGuardian;

	private GuardianCharacter _guardianComponent;

	private GameObject _parentPrefab;

	private UIProgressBar _guardianGateBar;

	/// <summary>
	/// The button whose guardian is selected; it is compared with the clicked button to tell a swap
	/// from a skill use.
	/// </summary>
	private GameObject _currentGuardianButton;

	/// <summary>
	/// The spawned pet node for the selected guardian; it is destroyed and replaced on every swap.
	/// </summary>
	private GameObject _currentGuardianActive;

	private GameObject _playerAndMonNode;

	/// <summary>
	/// The button waiting to be spawned once the old guardian finishes its transition-out.
	/// </summary>
	private GameObject _currentUnit;

	public Guardians currentGuardianData;

	/// <summary>
	/// True between GuardianRun and GuardianIdle; while it is set, OnClickActionPet ignores every
	/// click.
	/// </summary>
	private bool _isButtonActive;

	private float _ratioWidth;

	private float _ratioHeight;

	private float _ratioTarget;

	/// <summary>
	/// Set when a skill fires or a swap starts and cleared by AttackEnd; while it is set, clicks
	/// are ignored.
	/// </summary>
	private bool _isAttacking;

	/// <summary>
	/// Holds the GuardianSecond and GuardianThird support characters of the current pet node, in
	/// that order.
	/// </summary>
	private List<GuardianSupportCharacter> guardianSupportList = new List<GuardianSupportCharacter>();

	private GameObject guardianResource;

	private GameObject guardianGridObj;

	private GameObject guardianButton;

	private UIGrid guardianGridComp;

	private GameObject petResource;

	private int guardianSupportHit;

	private int guardianSupportGemDestroy;

	/// <summary>
	/// Queue of pending support-attack slots: 0 is the main guardian, and 1 and 2 are the two
	/// support characters.
	/// </summary>
	private List<int> guardianSupportAttackIndexList = new List<int>();

	/// <summary>
	/// Flag that GuardianSkill.AttackSupport reads to decide whether to continue the support chain.
	/// </summary>
	public bool isLastSupport;

	/// <summary>
	/// Starts true, so the guarded methods do nothing until Init finds a guardian.
	/// </summary>
	public bool noneGuardians = true;

	public void Init(GameObject prefab)
	{
		_parentPrefab = prefab;
		_playerAndMonNode = GameObject.Find("PlayerCharacter");
		guardianResource = (GameObject)Resources.Load("Prefabs/PetButton", typeof(GameObject));
		petResource = (GameObject)Resources.Load("Prefabs/PetsNode", typeof(GameObject));
		guardianGridObj = MonoSingleton<GameObjectUtil>.Instance.FindChildGameObject(_parentPrefab, "PetGrid");
		guardianGridComp = guardianGridObj.GetComponent<UIGrid>();
		// The check runs before CreateGuardians because CreateGuardians reads it to decide whether
		// to auto-select the first button.
		noneGuardians = IsGuardianNone();
		if (!noneGuardians)
		{
			CreateGuardians();
		}
		MonoInstance<GamePlayController>.Instance.manageUI.CreateFriendButton(guardianGridComp);
	}

	/// <summary>
	/// Returns true when the list is empty or every entry is null, and false as soon as one
	/// non-null guardian is found.
	/// </summary>
	private bool IsGuardianNone()
	{
		foreach (Guardians item in MonoInstance<GamePlayController>.Instance.playerAttribute.guardianListOnGamePlay)
		{
			if (item.IsNotNull())
			{
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// Goes through the same guards as a real click, so during a run, an attack or a blocked
	/// tutorial step it does nothing.
	/// </summary>
	public void ClickFromTutorial(int index)
	{
		OnClickActionPet(_GuardianButtonList[index]);
	}

	/// <summary>
	/// Creates buttons for the leading non-null entries only, because the loop stops at the first
	/// null slot. Each new gauge starts at 0 with its glow faded out. _currentGuardianButton ends
	/// up as the last button created, so the auto-click on button 0 counts as a swap whenever there
	/// are two or more buttons.
	/// </summary>
	private void CreateGuardians()
	{
		List<Guardians> guardianListOnGamePlay = MonoInstance<GamePlayController>.Instance.playerAttribute.guardianListOnGamePlay;
		foreach (Guardians item in guardianListOnGamePlay)
		{
			if (item.IsNull())
			{
				break;
			}
			guardianGridComp.enabled = true;
			guardianButton = MonoSingleton<GameObjectUtil>.Instance.AddChild(guardianGridObj, guardianResource);
			GuardianButton guardianBtn = guardianButton.GetComponent<GuardianButton>();
			guardianBtn.guardianName = item.name;
			guardianBtn.active = item.isActive;
			guardianBtn.guardian = item;
			GameObject petPic = MonoSingleton<GameObjectUtil>.Instance.FindChildGameObject(guardianButton, "PetPic");
			UI2DSprite petPicSprite = petPic.GetComponent<UI2DSprite>();
			petPicSprite.sprite2D = MonoInstance<SpriteSheetUtil>.Instance.GetSpriteByName("icon_guardian_" + guardianBtn.guardian.path.ToLower());
			UIProgressBar gageBar = MonoSingleton<GameObjectUtil>.Instance.FindChildGameObject(guardianButton, "PetGageBar").GetComponent<UIProgressBar>();
			UI2DSprite socketSprite = MonoSingleton<GameObjectUtil>.Instance.FindChildGameObject(guardianButton, "PetSocket").GetComponent<UI2DSprite>();
			GameObject effect = MonoSingleton<GameObjectUtil>.Instance.FindChildGameObject(guardianButton, "Effect");
			socketSprite.sprite2D = MonoInstance<SpriteSheetUtil>.Instance.GetSpriteByName("PetButtonSocket");
			TweenAlpha.Begin(effect, 0f, 0f).style = UITweener.Style.Once;
			gageBar.value = 0f;
			_currentGuardianButton = guardianButton;
			_GuardianButtonList.Add(guardianButton);
			guardianBtn.OnClicked += OnClickActionPet;
			TweenScale.Begin(guardianButton, 0.1f, new Vector3(1.13f, 1.13f, 1f)).style = UITweener.Style.Once;
		}
		if (!noneGuardians)
		{
			OnClickActionPet(_GuardianButtonList[0]);
		}
	}

	public bool IsAttacking()
	{
		return _isAttacking;
	}

	public void SetRunTo(bool isForward)
	{
		if (!noneGuardians)
		{
			_guardianComponent.SetRunTo(isForward);
		}
	}

	/// <summary>
	/// Returns early during a tutorial gem step that blocks guardians, during an attack, while
	/// running, or while the player runs. Clicking the button that is already active tries to fire
	/// its skill. Clicking any other button deactivates the old button, activates the new one and
	/// starts the scene swap. Whenever the clicked button differs from the current one, every
	/// button's collider is disabled until the new guardian's transition-in completes.
	/// </summary>
	private void OnClickActionPet(GameObject unit)
	{
		Debug.Log((object)("isTutorial :: " + MonoInstance<GamePlayController>.Instance.isTutorial));
		if (MonoInstance<GamePlayController>.Instance.isTutorial)
		{
			Debug.Log((object)("tutorialPlugin.isGemNotComplet :: " + MonoInstance<GamePlayController>.Instance.tutorialPlugin.isGemNotComplete));
			Debug.Log((object)("tutorialPlugin.isAllowToGuardians :: " + MonoInstance<GamePlayController>.Instance.tutorialPlugin.isAllowToGuardians));
		}
		Debug.Log((object)("_isAttacking :: " + _isAttacking));
		Debug.Log((object)("_isButtonActive :: " + _isButtonActive));
		Debug.Log((object)("isPlayerRun :: " + MonoInstance<GamePlayController>.Instance.isPlayerRun));
		if ((MonoInstance<GamePlayController>.Instance.isTutorial && MonoInstance<GamePlayController>.Instance.tutorialPlugin.isGemNotComplete && !MonoInstance<GamePlayController>.Instance.tutorialPlugin.isAllowToGuardians) || _isAttacking || _isButtonActive || MonoInstance<GamePlayController>.Instance.isPlayerRun)
		{
			return;
		}
		GuardianButton guardianBtn = unit.GetComponent<GuardianButton>();
		Debug.Log((object)("unit :: " + unit));
		if (unit != _currentGuardianButton)
		{
			// This blocks further clicks during the swap; GuardianActivePrompt turns the colliders
			// back on.
			acTiveWhenAnimation(false);
			_isAttacking = true;
		}
		Debug.Log((object)("guardianBtnComponent :: " + guardianBtn.active));
		if (guardianBtn.active)
		{
			GuardianUseSkill();
			return;
		}
		guardianBtn = _currentGuardianButton.GetComponent<GuardianButton>();
		guardianBtn.active = false;
		SetGuardianUnActive(_currentGuardianButton);
		guardianBtn = unit.GetComponent<GuardianButton>();
		guardianBtn.active = true;
		_currentGuardianButton = unit;
		SetGuardianActive(_currentGuardianButton);
		SwapGuardianOnScene(_currentGuardianButton);
	}

	/// <summary>
	/// Every child of the grid needs a BoxCollider, because GetComponent is dereferenced without a
	/// check.
	/// </summary>
	private void acTiveWhenAnimation(bool val)
	{
		List<Transform> childList = guardianGridComp.GetChildList();
		foreach (Transform item in childList)
		{
			item.gameObject.GetComponent<BoxCollider>().enabled = val;
		}
	}

	/// <summary>
	/// If a guardian is already on screen, the new one is spawned only after the old one's
	/// transition-out event fires DestroyGuardianActive; otherwise it is spawned at once.
	/// </summary>
	private void SwapGuardianOnScene(GameObject unit)
	{
		_currentUnit = unit;
		if (_currentGuardianActive.IsNotNull())
		{
			GuardianCharacter guardianCharacter = _currentGuardianActive.GetComponent<GuardianCharacter>();
			guardianCharacter.transitionOut();
			guardianCharacter.OnTransitionOutComplete += DestroyGuardianActive;
		}
		else
		{
			MapGameObject(_currentUnit);
		}
	}

	/// <summary>
	/// Rotates the guardian list so the current guardian comes first, then hands the other non-null
	/// guardians consecutive support indexes. For example, with the list [A, B, C] and current B,
	/// the order becomes [B, C, A], so C gets index 0 and A gets index 1.
	/// </summary>
	private void SetGuardiansSupport(Guardians current)
	{
		List<Guardians> guardianListOnGamePlay = MonoInstance<GamePlayController>.Instance.playerAttribute.guardianListOnGamePlay;
		int currentIndex = guardianListOnGamePlay.IndexOf(current);
		IEnumerable<Guardians> first = guardianListOnGamePlay.Skip(currentIndex).Take(guardianListOnGamePlay.Count);
		IEnumerable<Guardians> second = guardianListOnGamePlay.Take(currentIndex);
		List<Guardians> list = first.Concat(second).ToList();
		int supportIndex = 0;
		foreach (Guardians item in list)
		{
			if (!item.IsNull() && item != current)
			{
				SetGuardiansSupportList(item, supportIndex);
				supportIndex++;
			}
		}
	}

	/// <summary>
	/// Gives the guardian to every support character whose index field equals the given index; an
	/// index that no character has is ignored.
	/// </summary>
	private void SetGuardiansSupportList(Guardians guardianSupport, int index)
	{
		foreach (GuardianSupportCharacter supportCharacter in guardianSupportList)
		{
			if (supportCharacter.index == index)
			{
				supportCharacter.SetGuardian(guardianSupport);
			}
		}
	}

	/// <summary>
	/// Does nothing unless the button is marked active; in the click path it has just been set
	/// active. Spawns the pet node under PlayerCharacter, registers it with the controller and
	/// points the gauge, the data and the GuardianCharacter fields at the new guardian. The support
	/// characters must be collected before SetGuardiansSupport runs, because that call fills them.
	/// </summary>
	private void MapGameObject(GameObject unit)
	{
		GuardianButton guardianBtn = unit.GetComponent<GuardianButton>();
		if (guardianBtn.active)
		{
			GameObject petNode = MonoSingleton<GameObjectUtil>.Instance.AddChild(_playerAndMonNode, petResource);
			MonoInstance<GamePlayController>.Instance.RegisterPetNode(petNode);
			UIProgressBar gageBar = MonoSingleton<GameObjectUtil>.Instance.FindChildGameObject(unit, "PetGageBar").GetComponent<UIProgressBar>();
			_guardianGateBar = gageBar;
			_currentGuardianActive = petNode;
			currentGuardianData = guardianBtn.guardian;
			_guardianComponent = _currentGuardianActive.GetComponent<GuardianCharacter>();
			_guardianComponent.Init(currentGuardianData);
			_guardianComponent.OnTransitionInComplete += GuardianActivePrompt;
			guardianSupportList.Clear();
			guardianSupportList.Add(MonoSingleton<GameObjectUtil>.Instance.FindChildGameObject(petNode, "GuardianSecond").GetComponent<GuardianSupportCharacter>());
			guardianSupportList.Add(MonoSingleton<GameObjectUtil>.Instance.FindChildGameObject(petNode, "GuardianThird").GetComponent<GuardianSupportCharacter>());
			SetGuardiansSupport(_guardianComponent.guardian);
		}
	}

	/// <summary>
	/// Fires on transition-in. It advances the tutorial at the two guardian-arrival steps and
	/// re-enables the button colliders.
	/// </summary>
	private void GuardianActivePrompt()
	{
		if (MonoInstance<GamePlayController>.Instance.isTutorial && (Main.TutorialManager.GetCurrentTutorialSequenceKey() == "GamePlay_22" || Main.TutorialManager.GetCurrentTutorialSequenceKey() == "GamePlay_32"))
		{
			Main.TutorialManager.NextSequence();
		}
		acTiveWhenAnimation(true);
	}

	public void SetEffect(string effectName)
	{
		// Finds EffectNode under the current pet, so a guardian must already be spawned.
		PetEffect petEffect = MonoSingleton<GameObjectUtil>.Instance.FindChildGameObject(_currentGuardianActive, "EffectNode").GetComponent<PetEffect>();
		petEffect.SetEffect("efx_rune_pet");
	}

	/// <summary>
	/// Destroys the old pet node, then spawns the button saved in _currentUnit.
	/// </summary>
	private void DestroyGuardianActive()
	{
		Object.DestroyObject(_currentGuardianActive);
		MapGameObject(_currentUnit);
	}

	/// <summary>
	/// Combo is reduced by one so that the first combo adds no bonus, and gems beyond 3 add a chain
	/// bonus. The percentage constants are applied with integer division before multiplying. For
	/// example, rate 10 with 3 gems and combo 1 gives 30 + 0 + 0 = 30. The current guardian
	/// receives the full gain, and every other guardian receives a rounded
	/// PGConstants.GAMEPLAY_MP_SUPPORT_PERCENT share of it.
	/// </summary>
	private void SetManaNormal(int numberGem, int combo)
	{
		combo--;
		int rate = (int)MonoInstance<GamePlayController>.Instance.playerAttribute.guardianRate;
		int baseMana = numberGem * rate;
		int chainBonus = (numberGem - 3) * (rate * PGConstants.GAMEPLAY_GUARDIANRATE_CHAIN_BONUS / 100);
		int comboBonus = combo * (rate * PGConstants.GAMEPLAY_GUARDIANRATE_COMBO_BONUS / 100);
		int manaGain = baseMana + chainBonus + comboBonus;
		GameObject damageObj = MonoSingleton<GameObjectUtil>.Instance.AddChild(_guardianComponent.damageNode, _guardianComponent.damagePrefab);
		DamageActionScript damageScript = damageObj.GetComponent<DamageActionScript>();
		damageScript.SetDamageNumeric((int)Mathf.Floor(manaGain), GemType.PetGem);
		// This check reads the mana from before this gain; the loop below checks again after the
		// gain is added.
		if ((float)currentGuardianData.guardianMg >= (int)currentGuardianData.guardianLevel.guardianSkillData.mgUse)
		{
			currentGuardianData.gateComplete = true;
			currentGuardianData.guardianMg = (int)currentGuardianData.guardianLevel.guardianSkillData.mgUse;
			GuardianButton currentBtn = _currentGuardianButton.GetComponent<GuardianButton>();
			SelfTweenScale(currentBtn);
		}
		foreach (GameObject guardianButton in _GuardianButtonList)
		{
			GuardianButton btn = guardianButton.GetComponent<GuardianButton>();
			UIProgressBar gageBar = MonoSingleton<GameObjectUtil>.Instance.FindChildGameObject(guardianButton, "PetGageBar").GetComponent<UIProgressBar>();
			// The current guardian is identified by name, so another guardian with the same name
			// would also receive the full gain.
			if (btn.guardian.name != currentGuardianData.name)
			{
				int supportMana = Mathf.RoundToInt((float)manaGain * PGConstants.GAMEPLAY_MP_SUPPORT_PERCENT);
				btn.guardian.guardianMg = (float)btn.guardian.guardianMg + supportMana;
			}
			else
			{
				if (Main.TutorialManager.IsValidTutorialState() && Main.TutorialManager.GetCurrentTutorialSequenceKey() == "GamePlay_11")
				{
					// manaGain keeps the multiplied value for the rest of the loop, so buttons
					// after the current one get their share of the multiplied amount.
					manaGain *= 100;
				}
				btn.guardian.guardianMg = (float)btn.guardian.guardianMg + manaGain;
			}
			// For example, 50 of 100 mana gives 0.5 × 0.67 = 0.335.
			float gageValue = (float)btn.guardian.guardianMg / (int)btn.guardian.guardianLevel.guardianSkillData.mgUse * 0.67f;
			gageBar.value = gageValue;
			// Mana is clamped to mgUse, and a full gauge marks gateComplete and starts the glow.
			if ((float)btn.guardian.guardianMg >= (int)btn.guardian.guardianLevel.guardianSkillData.mgUse)
			{
				btn.guardian.gateComplete = true;
				btn.guardian.guardianMg = (int)btn.guardian.guardianLevel.guardianSkillData.mgUse;
				SelfTweenScale(btn);
			}
		}
	}

	/// <summary>
	/// Each guardian gains perc percent of its own mgUse, truncated; for example, perc 25 with
	/// mgUse 120 adds 30. One damage number is shown per guardian, under the current guardian's
	/// damage node.
	/// </summary>
	public void SetManaAllbyPercent(int perc)
	{
		Debug.Log((object)("_GuardianButtonList :: " + _GuardianButtonList.Count));
		foreach (GameObject guardianButton in _GuardianButtonList)
		{
			GuardianButton btn = guardianButton.GetComponent<GuardianButton>();
			Debug.Log((object)("petBtnComponent :: " + btn.guardian.name));
			int manaGain = (int)((float)(int)btn.guardian.guardianLevel.guardianSkillData.mgUse * ((float)perc / 100f));
			Debug.Log((object)("petBtnComponent :: " + manaGain));
			btn.guardian.guardianMg = (float)btn.guardian.guardianMg + manaGain;
			GameObject damageObj = MonoSingleton<GameObjectUtil>.Instance.AddChild(_guardianComponent.damageNode, _guardianComponent.damagePrefab);
			DamageActionScript damageScript = damageObj.GetComponent<DamageActionScript>();
			damageScript.SetDamageNumeric((int)Mathf.Floor(manaGain), GemType.PetGem);
			if ((float)btn.guardian.guardianMg >= (int)btn.guardian.guardianLevel.guardianSkillData.mgUse)
			{
				btn.guardian.gateComplete = true;
				btn.guardian.guardianMg = (int)btn.guardian.guardianLevel.guardianSkillData.mgUse;
				SelfTweenScale(btn);
			}
			float gageValue = (float)btn.guardian.guardianMg / (int)btn.guardian.guardianLevel.guardianSkillData.mgUse * 0.67f;
			UIProgressBar gageBar = MonoSingleton<GameObjectUtil>.Instance.FindChildGameObject(guardianButton, "PetGageBar").GetComponent<UIProgressBar>();
			gageBar.value = gageValue;
		}
	}

	/// <summary>
	/// Adds the same flat amount to every guardian, clamped at mgUse, and shows a single damage
	/// number.
	/// </summary>
	public void SetManaAll(int value)
	{
		GameObject damageObj = MonoSingleton<GameObjectUtil>.Instance.AddChild(_guardianComponent.damageNode, _guardianComponent.damagePrefab);
		DamageActionScript damageScript = damageObj.GetComponent<DamageActionScript>();
		damageScript.SetDamageNumeric((int)Mathf.Floor(value), GemType.PetGem);
		Debug.Log((object)("_GuardianButtonList :: " + _GuardianButtonList.Count));
		foreach (GameObject guardianButton in _GuardianButtonList)
		{
			GuardianButton btn = guardianButton.GetComponent<GuardianButton>();
			Debug.Log((object)("petBtnComponent :: " + btn.guardian.name));
			btn.guardian.guardianMg = (float)btn.guardian.guardianMg + value;
			if ((float)btn.guardian.guardianMg >= (int)btn.guardian.guardianLevel.guardianSkillData.mgUse)
			{
				btn.guardian.gateComplete = true;
				btn.guardian.guardianMg = (int)btn.guardian.guardianLevel.guardianSkillData.mgUse;
				SelfTweenScale(btn);
			}
			float gageValue = (float)btn.guardian.guardianMg / (int)btn.guardian.guardianLevel.guardianSkillData.mgUse * 0.67f;
			UIProgressBar gageBar = MonoSingleton<GameObjectUtil>.Instance.FindChildGameObject(guardianButton, "PetGageBar").GetComponent<UIProgressBar>();
			gageBar.value = gageValue;
		}
	}

	/// <summary>
	/// The destroy count is reset to 0 after each call, so only the current numDestroy counts: 4 or
	/// fewer gives 1 hit, 5 or 6 gives 2 hits and 7 or more gives 3 hits. The queue is rebuilt as
	/// slots 0 up to the hit count minus one.
	/// </summary>
	public void SetGuardiansSupportAttack(int numDestroy)
	{
		guardianSupportGemDestroy += numDestroy;
		if (guardianSupportGemDestroy <= 4)
		{
			guardianSupportHit = 1;
		}
		else if (guardianSupportGemDestroy <= 6)
		{
			guardianSupportHit = 2;
		}
		else if (guardianSupportGemDestroy >= 7)
		{
			guardianSupportHit = 3;
		}
		guardianSupportAttackIndexList.Clear();
		for (int i = 0; i < guardianSupportHit; i++)
		{
			guardianSupportAttackIndexList.Add(i);
		}
		guardianSupportGemDestroy = 0;
	}

	/// <summary>
	/// Pops one slot from the queue and starts that attack: slot 0 is the main guardian and slots 1
	/// and 2 are the support characters. With an empty queue, or with no guardians, it resets
	/// isLastSupport and hands control back to the controller's sequence queue.
	/// </summary>
	public void GenerateGuardianSupportAttack()
	{
		if (guardianSupportAttackIndexList.Count <= 0)
		{
			isLastSupport = true;
		}
		if (!isLastSupport && !noneGuardians)
		{
			int attackIndex = guardianSupportAttackIndexList[0];
			guardianSupportAttackIndexList.RemoveAt(0);
			switch (attackIndex)
			{
			case 0:
				_guardianComponent.AttackAnimation(0);
				break;
			case 1:
				GuardianSupportAttackByIndex(0);
				break;
			case 2:
				GuardianSupportAttackByIndex(1);
				break;
			}
		}
		else
		{
			isLastSupport = false;
			MonoInstance<GamePlayController>.Instance.GamePlayGenerateSequenceQueue();
		}
	}

	/// <summary>
	/// A support slot without a guardian empties the queue, and the recursive call then ends the
	/// chain.
	/// </summary>
	public void GuardianSupportAttackByIndex(int index)
	{
		if (guardianSupportList[index].guardian.IsNotNull())
		{
			guardianSupportList[index].transitionIn();
			return;
		}
		guardianSupportAttackIndexList.Clear();
		GenerateGuardianSupportAttack();
	}

	/// <summary>
	/// Shows the rune effect on the current guardian after the mana update.
	/// </summary>
	public void SetMana(int gemCount, int combo)
	{
		if (!noneGuardians)
		{
			SetManaNormal(gemCount, combo);
			SetEffect("efx_rune_pet");
		}
	}

	/// <summary>
	/// Needs a full gauge and the controller's ready check. It empties this guardian's mana, sets
	/// _isAttacking until AttackEnd, whitens the socket, fades the glow and clears the tweening
	/// flag so a later full gauge can glow again.
	/// </summary>
	private void GuardianUseSkill()
	{
		Debug.Log((object)("GuardianUseSkill :: " + currentGuardianData.gateComplete + " :: ReadyToGuardiansSkill :: " + MonoInstance<GamePlayController>.Instance.ReadyToGuardiansSkill()));
		if (currentGuardianData.gateComplete && MonoInstance<GamePlayController>.Instance.ReadyToGuardiansSkill())
		{
			currentGuardianData.gateComplete = false;
			_isAttacking = true;
			currentGuardianData.guardianMg = 0f;
			_guardianComponent.PetUseSkill();
			SetGuardianActive(_currentGuardianButton);
			GameObject effect = MonoSingleton<GameObjectUtil>.Instance.FindChildGameObject(_currentGuardianButton, "Effect");
			UI2DSprite socketSprite = MonoSingleton<GameObjectUtil>.Instance.FindChildGameObject(_currentGuardianButton, "PetSocket").GetComponent<UI2DSprite>();
			socketSprite.sprite2D = MonoInstance<SpriteSheetUtil>.Instance.GetSpriteByName("PetButtonSocket_white");
			TweenAlpha.Begin(effect, 0f, 0f).style = UITweener.Style.Once;
			_currentGuardianButton.GetComponent<GuardianButton>().tweening = false;
			ResetGate();
		}
	}

	/// <summary>
	/// Clears the attack lock set by a skill or a swap, and advances the tutorial at its
	/// post-attack step.
	/// </summary>
	public void AttackEnd()
	{
		_isAttacking = false;
		if (MonoInstance<GamePlayController>.Instance.isTutorial && Main.TutorialManager.GetCurrentTutorialSequenceKey() == "GamePlay_33")
		{
			Main.TutorialManager.NextSequence();
		}
	}

	/// <summary>
	/// The flag check makes repeated calls harmless; the guardian animation changes only on the
	/// first call.
	/// </summary>
	public void GuardianRun()
	{
		if (!_isButtonActive)
		{
			_isButtonActive = true;
			if (!noneGuardians)
			{
				_guardianComponent.SetRun();
			}
		}
	}

	public void GuardianIdle()
	{
		if (_isButtonActive)
		{
			_isButtonActive = false;
			if (!noneGuardians)
			{
				_guardianComponent.SetIdle();
			}
		}
	}

	/// <summary>
	/// This method and SetGuardianUnActive play the same scale tween; they differ only in the
	/// socket sprite, white for the selected button and plain for the others.
	/// </summary>
	public void SetGuardianActive(GameObject petButton)
	{
		TweenScale.Begin(petButton, 0.1f, new Vector3(1.13f, 1.13f, 1f)).style = UITweener.Style.Once;
		UI2DSprite socketSprite = MonoSingleton<GameObjectUtil>.Instance.FindChildGameObject(petButton, "PetSocket").GetComponent<UI2DSprite>();
		socketSprite.sprite2D = MonoInstance<SpriteSheetUtil>.Instance.GetSpriteByName("PetButtonSocket_white");
	}

	public void SetGuardianUnActive(GameObject petButton)
	{
		TweenScale.Begin(petButton, 0.1f, new Vector3(1.13f, 1.13f, 1f)).style = UITweener.Style.Once;
		UI2DSprite socketSprite = MonoSingleton<GameObjectUtil>.Instance.FindChildGameObject(petButton, "PetSocket").GetComponent<UI2DSprite>();
		socketSprite.sprite2D = MonoInstance<SpriteSheetUtil>.Instance.GetSpriteByName("PetButtonSocket");
	}

	/// <summary>
	/// Empties the bar of the spawned guardian's button; MapGameObject must have run first.
	/// </summary>
	public void ResetGate()
	{
		_guardianGateBar.value = 0f;
	}

	/// <summary>
	/// The tweening flag keeps the ping-pong glow from restarting while it already plays.
	/// </summary>
	private void SelfTweenScale(GuardianButton unit)
	{
		if (!unit.tweening)
		{
			unit.tweening = true;
			GameObject effect = MonoSingleton<GameObjectUtil>.Instance.FindChildGameObject(unit.gameObject, "Effect");
			TweenAlpha.Begin(effect, 0.1f, 1f).style = UITweener.Style.PingPong;
		}
	}

	public void GuardianIndex(Guardians petIndex)
	{
		_spriteGuardian.sprite2D = MonoInstance<SpriteSheetUtil>.Instance.GetSpriteByName("icon_guardian_" + petIndex.path.ToLower());
	}
}
