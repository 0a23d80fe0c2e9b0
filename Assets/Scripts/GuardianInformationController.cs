/*
 * Runs the guardian information panel: name and level, stat labels for the pet and the hero,
 * element, skill text, soul progress and an animated guardian preview. Init must run first. It
 * finds the child widgets by name and loads the GuardianNode prefab that every other method relies
 * on. SetGuardian or PetInGuardian stores the current guardian, which Skill and SoulBoxProgress
 * read. PetInGuardian destroys any previous preview and builds a new one in a coroutine, with a
 * mini loading indicator shown meanwhile. The stat methods write the pet's value next to the
 * hero's total.
 */
using System.Collections;
using UnityEngine;

public class GuardianInformationController : MonoBehaviour
{
	private GameObject _guardiansInfomationWidget;

	private GameObject _skillGuardianWidget;

	private UILabel _nameLabel;

	private UILabel _levelLabel;

	/// <summary>
	/// The guardian preview built by LoadGuardianToWidget; null until the first PetInGuardian.
	/// </summary>
	private GuardianDisplayCharacter _petInGuardian;

	private Guardians _guardians;

	private GuardianSoulBox _soulBox;

	public GameObject spawnPoint;

	public GameObject kaiserPoint;

	public UILabel hpPet;

	public UILabel atkPet;

	public UILabel mgPet;

	public UILabel guarPet;

	public UILabel healPet;

	public UILabel criPet;

	public UILabel coinPet;

	public UILabel hpHero;

	public UILabel atkHero;

	public UILabel mgHero;

	public UILabel guarHero;

	public UILabel healHero;

	public UILabel criHero;

	public UILabel coinHero;

	/// <summary>
	/// GuardianNode prefab loaded from Resources in Init and instantiated for each preview.
	/// </summary>
	private GameObject _petgar;

	private MiniLoading _guradianMiniload;

	/// <summary>
	/// NameBar is searched inside the GuardianInformation widget, so that widget must be found
	/// first; each name must exist as a child or GetComponent is called on nothing.
	/// </summary>
	public void Init()
	{
		_guardiansInfomationWidget = MonoSingleton<GameObjectUtil>.Instance.FindChildGameObject(base.gameObject, "GuardianInformation");
		_skillGuardianWidget = MonoSingleton<GameObjectUtil>.Instance.FindChildGameObject(base.gameObject, "SkillInfoContainer");
		_soulBox = MonoSingleton<GameObjectUtil>.Instance.FindChildGameObject(base.gameObject, "SoulBox").GetComponent<GuardianSoulBox>();
		_soulBox.Init();
		GameObject gameObject = MonoSingleton<GameObjectUtil>.Instance.FindChildGameObject(_guardiansInfomationWidget, "NameBar");
		_nameLabel = MonoSingleton<GameObjectUtil>.Instance.FindChildGameObject(gameObject, "Name").GetComponent<UILabel>();
		_levelLabel = MonoSingleton<GameObjectUtil>.Instance.FindChildGameObject(gameObject, "Level").GetComponent<UILabel>();
		_guradianMiniload = MonoSingleton<GameObjectUtil>.Instance.FindChildGameObject(base.gameObject, "guradianMiniload").GetComponent<MiniLoading>();
		_petgar = (GameObject)Resources.Load("Prefabs/GuardianNode", typeof(GameObject));
	}

	/// <summary>
	/// Levels below 5 show "LV." plus the level formatted with ToCurrency; level 5 and above show
	/// "LV.MAX".
	/// </summary>
	public void GuardianLevelName(string name, int level)
	{
		_nameLabel.text = name;
		if (level < 5)
		{
			_levelLabel.text = "LV." + level.ToCurrency();
		}
		else
		{
			_levelLabel.text = "LV.MAX";
		}
	}

	/// <summary>
	/// Only the pet column is blanked; hero labels keep their text.
	/// </summary>
	public void ClearLabel()
	{
		hpPet.text = string.Empty;
		atkPet.text = string.Empty;
		mgPet.text = string.Empty;
		guarPet.text = string.Empty;
		healPet.text = string.Empty;
		criPet.text = string.Empty;
		coinPet.text = string.Empty;
	}

	/// <summary>
	/// A pet value of 0 shows as blank; the hero label always shows heroState.
	/// </summary>
	public void Hp(int state, int heroState)
	{
		if (state != 0)
		{
			hpPet.text = state.ToCurrency();
			hpHero.color = Color.yellow;
		}
		else
		{
			hpPet.text = string.Empty;
			hpHero.color = Color.white;
		}
		hpHero.text = heroState.ToCurrency();
		hpHero.color = Color.yellow;
	}

	/// <summary>
	/// Same two-column update as Hp, for attack.
	/// </summary>
	public void Atk(int state, int heroState)
	{
		if (state != 0)
		{
			atkPet.text = state.ToCurrency();
			atkHero.color = Color.yellow;
		}
		else
		{
			atkPet.text = string.Empty;
			atkHero.color = Color.white;
		}
		atkHero.text = heroState.ToCurrency();
		atkHero.color = Color.yellow;
	}

	/// <summary>
	/// Same two-column update as Hp, for the mg labels.
	/// </summary>
	public void Mg(int state, int heroState)
	{
		if (state != 0)
		{
			mgPet.text = state.ToCurrency();
			mgHero.color = Color.yellow;
		}
		else
		{
			mgPet.text = string.Empty;
			mgHero.color = Color.white;
		}
		mgHero.text = heroState.ToCurrency();
		mgHero.color = Color.yellow;
	}

	/// <summary>
	/// Same two-column update as Hp, for the guar labels.
	/// </summary>
	public void Guar(int state, int heroState)
	{
		if (state != 0)
		{
			guarPet.text = state.ToCurrency();
			guarHero.color = Color.yellow;
		}
		else
		{
			guarPet.text = string.Empty;
			guarHero.color = Color.white;
		}
		guarHero.text = heroState.ToCurrency();
		guarHero.color = Color.yellow;
	}

	/// <summary>
	/// Same two-column update as Hp, for heal.
	/// </summary>
	public void Heal(int state, int heroState)
	{
		if (state != 0)
		{
			healPet.text = state.ToCurrency();
			healHero.color = Color.yellow;
		}
		else
		{
			healPet.text = string.Empty;
			healHero.color = Color.white;
		}
		healHero.text = heroState.ToCurrency();
		healHero.color = Color.yellow;
	}

	/// <summary>
	/// Same two-column update as Hp, for the cri labels.
	/// </summary>
	public void Cri(int state, int heroState)
	{
		if (state != 0)
		{
			criPet.text = state.ToCurrency();
			criHero.color = Color.yellow;
		}
		else
		{
			criPet.text = string.Empty;
			criHero.color = Color.white;
		}
		criHero.text = heroState.ToCurrency();
		criHero.color = Color.yellow;
	}

	/// <summary>
	/// Same two-column update as Hp, for coin.
	/// </summary>
	public void Coin(int state, int heroState)
	{
		if (state != 0)
		{
			coinPet.text = state.ToCurrency();
			coinHero.color = Color.yellow;
		}
		else
		{
			coinPet.text = string.Empty;
			coinHero.color = Color.white;
		}
		coinHero.text = heroState.ToCurrency();
		coinHero.color = Color.yellow;
	}

	/// <summary>
	/// The ElementBar children are looked up by name on each call.
	/// </summary>
	public void Element(ElementType elementName, int elementValue, int heroState)
	{
		GameObject gameObject = MonoSingleton<GameObjectUtil>.Instance.FindChildGameObject(_guardiansInfomationWidget, "ElementBar");
		UI2DSprite component = MonoSingleton<GameObjectUtil>.Instance.FindChildGameObject(gameObject, "ElementSprite").GetComponent<UI2DSprite>();
		UILabel component2 = MonoSingleton<GameObjectUtil>.Instance.FindChildGameObject(gameObject, "ELEMENTState").GetComponent<UILabel>();
		UILabel component3 = MonoSingleton<GameObjectUtil>.Instance.FindChildGameObject(gameObject, "ElementHeroState").GetComponent<UILabel>();
		// Only these five element types set a sprite; any other value leaves the previous icon.
		switch (elementName)
		{
		case ElementType.Fire:
			component.sprite2D = MonoInstance<SpriteSheetUtil>.Instance.GetSpriteByName("Fire_EL");
			break;
		case ElementType.Electric:
			component.sprite2D = MonoInstance<SpriteSheetUtil>.Instance.GetSpriteByName("Electric_EL");
			break;
		case ElementType.Water:
			component.sprite2D = MonoInstance<SpriteSheetUtil>.Instance.GetSpriteByName("Water_EL");
			break;
		case ElementType.Ground:
			component.sprite2D = MonoInstance<SpriteSheetUtil>.Instance.GetSpriteByName("Ground_EL");
			break;
		case ElementType.Normal:
			component.sprite2D = MonoInstance<SpriteSheetUtil>.Instance.GetSpriteByName("Normal_EL");
			break;
		}
		if (elementValue != 0)
		{
			component2.text = elementValue.ToCurrency();
			component3.color = Color.green;
		}
		else
		{
			component2.text = string.Empty;
			component3.color = Color.white;
		}
		component3.text = heroState.ToCurrency();
		component3.color = Color.yellow;
	}

	/// <summary>
	/// Needs _guardians from SetGuardian or PetInGuardian.
	/// </summary>
	public void Skill(string skillName, GuardianSkillData guardianSkilll, int petMg, int atkDamage)
	{
		UILabel component = MonoSingleton<GameObjectUtil>.Instance.FindChildGameObject(_skillGuardianWidget, "SkillInfoLabel").GetComponent<UILabel>();
		UILabel component2 = MonoSingleton<GameObjectUtil>.Instance.FindChildGameObject(_skillGuardianWidget, "ATKInfoLabel").GetComponent<UILabel>();
		UILabel component3 = MonoSingleton<GameObjectUtil>.Instance.FindChildGameObject(_skillGuardianWidget, "DAMAGEValue").GetComponent<UILabel>();
		component.text = skillName.ToUpper();
		// For a guardian below level 1, guardianLevel is replaced with the next level's data, so
		// attackDamage below has a value to show.
		if (_guardians.level < 1)
		{
			_guardians.guardianLevel = _guardians.GetNextGuardianLevel();
		}
		// The localized summary is a format string; {0} to {3} take the skill value, turn,
		// frequency and the level's attack damage.
		component2.text = string.Format(Localization.Get(guardianSkilll.summary), guardianSkilll.value, guardianSkilll.turn, guardianSkilll.frequency, _guardians.guardianLevel.attackDamage);
		// The bracketed hex codes colour each part, and each part is closed by [-].
		component3.text = "[FEF0AAFF]DAMAGE[-]  [FF0000FF]" + atkDamage.ToCurrency() + "[-]   [FEF0AAFF]GUAR[-]  [FF01FFFF]" + petMg.ToCurrency() + "[-]";
	}

	/// <summary>
	/// Below level 5 the bar's maximum is this level's maxSoul. From level 5 the previous level's
	/// maxSoul is used and added to progress, so the bar reads full. Example: maxSoul 100 and
	/// progress 0 at level 5 give Progress(100, 100).
	/// </summary>
	public void SoulBoxProgress(int progress, int star)
	{
		int maxSoul = 0;
		if (_guardians.level < 5)
		{
			maxSoul = (int)_guardians.GetGuardianLevelFromLevel(_guardians.level).maxSoul;
		}
		else
		{
			maxSoul = (int)_guardians.GetGuardianLevelFromLevel(_guardians.level - 1).maxSoul;
			progress += maxSoul;
		}
		_soulBox.Progress(progress, maxSoul);
		GuardianLevelName(_guardians.name, _guardians.level);
		_soulBox.Star(star);
	}

	public void SetGuardian(Guardians gd)
	{
		_guardians = gd;
	}

	/// <summary>
	/// Any existing preview is destroyed before the new guardian is stored.
	/// </summary>
	public void PetInGuardian(Guardians petValue)
	{
		_guradianMiniload.StartLoad();
		if (_petInGuardian.IsNotNull())
		{
			Object.Destroy(_petInGuardian.gameObject);
			_guradianMiniload.StopLoad();
		}
		_guardians = petValue;
		_guradianMiniload.StartLoad();
		// Started by method name, so petValue is passed as the coroutine's single argument.
		StartCoroutine("LoadGuardianToWidget", petValue);
	}

	/// <summary>
	/// The preview is a child of this object and gets a GuardianViewer. It is built dimmed when the
	/// level is below 1.
	/// </summary>
	private IEnumerator LoadGuardianToWidget(Guardians petValue)
	{
		_petInGuardian = MonoSingleton<GameObjectUtil>.Instance.AddChild(base.gameObject, _petgar).GetComponent<GuardianDisplayCharacter>();
		_petInGuardian.gameObject.AddComponent<GuardianViewer>();
		_petInGuardian.Init(petValue, petValue.level < 1);
		_petInGuardian.transform.localPosition = spawnPoint.transform.localPosition;
		// These two guardians are placed at kaiserPoint instead of spawnPoint.
		if (petValue.name == "Mezkaizer")
		{
			_petInGuardian.transform.localPosition = kaiserPoint.transform.localPosition;
		}
		else if (petValue.name == "Lycan")
		{
			_petInGuardian.transform.localPosition = kaiserPoint.transform.localPosition;
		}
		// Waits about one frame. Then an owned guardian (level above 0) moves from the order -5
		// set in its Init to order 1; a dimmed one is brought forward by its own coroutine.
		yield return new WaitForSeconds(Time.deltaTime);
		if (petValue.level > 0)
		{
			StepFront();
		}
		_guradianMiniload.StopLoad();
	}

	/// <summary>
	/// Null until PetInGuardian has run.
	/// </summary>
	public GuardianDisplayCharacter GetPetLwf()
	{
		return _petInGuardian;
	}

	/// <summary>
	/// Needs a preview from PetInGuardian, like HideGuardian and both Step methods.
	/// </summary>
	public void ShowGuarDian()
	{
		_petInGuardian.gameObject.SetActive(true);
	}

	public void HideGuardian()
	{
		_petInGuardian.gameObject.SetActive(false);
	}

	/// <summary>
	/// Puts the preview behind: order -1 on the Default layer.
	/// </summary>
	public void StepBack()
	{
		_petInGuardian.sortingLayerName = "Default";
		_petInGuardian.sortingOrder = -1;
	}

	/// <summary>
	/// Default order 1 matches what the loading coroutine uses for owned guardians.
	/// </summary>
	public void StepFront(int order = 1)
	{
		_petInGuardian.sortingLayerName = "Default";
		_petInGuardian.sortingOrder = order;
	}
}
