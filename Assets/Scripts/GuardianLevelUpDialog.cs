/*
 * Builds a popup that shows a guardian's stats before and after a level-up, or its starting stats
 * when it is unlocked. The constructor instantiates the prefab under UI Root, finds every widget,
 * fills the labels and then hides the popup at once, so Show must be called to present it. For an
 * unlock, Show plays an unlock animation first; ShowPopUp then scales the popup in and renders the
 * guardian after a short delay. Accepting hides the popup with animation, runs the close callbacks
 * once and destroys the object.
 */
using System;
using UnityEngine;

public class GuardianLevelUpDialog
{
	public delegate void AfterCloseCallBack();

	public delegate void AnimateFinishedDelegate();

	public const float ANIM_SHOW_TIME = 0.2f;

	public const float ANIM_HIDE_TIME = 0.2f;

	public GameObject hp;

	public GameObject atk;

	public GameObject mana;

	public GameObject guar;

	public GameObject heal;

	public GameObject coin;

	public GameObject critical;

	public GameObject element;

	public GameObject elementIcon;

	public GameObject guardianIcon;

	public GameObject hpOld;

	public GameObject atkOld;

	public GameObject manaOld;

	public GameObject guarOld;

	public GameObject healOld;

	public GameObject coinOld;

	public GameObject criticalOld;

	public GameObject elementOld;

	public GameObject elementIconOld;

	public GameObject button;

	public GameObject headLabel;

	public GameObject starGrid;

	public MiniLoading loading;

	private int guardianOldLevel;

	public GuardianLevelUpDialog.AnimateFinishedDelegate alertDialogDelegate;

	public GuardianLevelUpDialog.AfterCloseCallBack afterClose;

	private GuardianDisplayCharacter _petInGuardian;

	private GameObject gameObject;

	private string _elementName;

	private Guardians nowGuardian;

	/// <summary>
	/// oldLevel 0 means the guardian is newly unlocked; any other value is a level-up from that
	/// level. guarnewLv supplies the new stat values. The level number shown comes from the model
	/// container's record for guarnewLv.level.
	/// </summary>
	public GuardianLevelUpDialog(int guardianID, int oldLevel, GuardianLevel guarnewLv, GuardianLevelUpDialog.AfterCloseCallBack callback)
	{
		this.guardianOldLevel = oldLevel;
		GameObject gameObject = GameObject.Find("UI Root");
		// Without a UI Root the constructor stops here, leaving the popup object and every widget
		// field unset.
		if (gameObject.IsNull())
		{
			return;
		}
		GameObject gameObject2 = Resources.Load("Prefabs/GuardianLevelUpDialog") as GameObject;
		this.gameObject = MonoSingleton<GameObjectUtil>.Instance.AddChild(gameObject, gameObject2);
		// Delegate.Combine appends callback to any existing close handlers; a null callback leaves
		// them unchanged.
		this.afterClose = (GuardianLevelUpDialog.AfterCloseCallBack)Delegate.Combine(this.afterClose, callback);
		GameObject gameObject3 = MonoSingleton<GameObjectUtil>.Instance.FindChildGameObject(this.gameObject, "HeadBg");
		this.headLabel = MonoSingleton<GameObjectUtil>.Instance.FindChildGameObject(gameObject3, "Title");
		this.hp = MonoSingleton<GameObjectUtil>.Instance.FindChildGameObject(this.gameObject, "HPnew");
		this.atk = MonoSingleton<GameObjectUtil>.Instance.FindChildGameObject(this.gameObject, "ATKnew");
		this.mana = MonoSingleton<GameObjectUtil>.Instance.FindChildGameObject(this.gameObject, "MGnew");
		this.guar = MonoSingleton<GameObjectUtil>.Instance.FindChildGameObject(this.gameObject, "GUARnew");
		this.heal = MonoSingleton<GameObjectUtil>.Instance.FindChildGameObject(this.gameObject, "HEALnew");
		this.coin = MonoSingleton<GameObjectUtil>.Instance.FindChildGameObject(this.gameObject, "COINnew");
		this.critical = MonoSingleton<GameObjectUtil>.Instance.FindChildGameObject(this.gameObject, "CRInew");
		this.element = MonoSingleton<GameObjectUtil>.Instance.FindChildGameObject(this.gameObject, "Elementnew");
		this.elementIcon = MonoSingleton<GameObjectUtil>.Instance.FindChildGameObject(this.gameObject, "eiIcon");
		this.guardianIcon = MonoSingleton<GameObjectUtil>.Instance.FindChildGameObject(this.gameObject, "Guardian");
		this.button = MonoSingleton<GameObjectUtil>.Instance.FindChildGameObject(this.gameObject, "AccepBtn");
		this.hpOld = MonoSingleton<GameObjectUtil>.Instance.FindChildGameObject(this.gameObject, "HPold");
		this.atkOld = MonoSingleton<GameObjectUtil>.Instance.FindChildGameObject(this.gameObject, "ATKold");
		this.manaOld = MonoSingleton<GameObjectUtil>.Instance.FindChildGameObject(this.gameObject, "MGold");
		this.guarOld = MonoSingleton<GameObjectUtil>.Instance.FindChildGameObject(this.gameObject, "GUARold");
		this.healOld = MonoSingleton<GameObjectUtil>.Instance.FindChildGameObject(this.gameObject, "HEALold");
		this.coinOld = MonoSingleton<GameObjectUtil>.Instance.FindChildGameObject(this.gameObject, "COINold");
		this.criticalOld = MonoSingleton<GameObjectUtil>.Instance.FindChildGameObject(this.gameObject, "CRIold");
		this.elementOld = MonoSingleton<GameObjectUtil>.Instance.FindChildGameObject(this.gameObject, "Elementold");
		this.starGrid = MonoSingleton<GameObjectUtil>.Instance.FindChildGameObject(this.gameObject, "StarGrid");
		this._petInGuardian = MonoSingleton<GameObjectUtil>.Instance.FindChildGameObject(this.gameObject, "GuardianNode").GetComponent<GuardianDisplayCharacter>();
		this.loading = MonoSingleton<GameObjectUtil>.Instance.FindChildGameObject(this.gameObject, "Miniload").GetComponent<MiniLoading>();
		// The old stats come from the player's own guardian data, while the new level record is
		// looked up in the shared model container.
		GuardianLevel guardianLevelByRefID = Main.GameManager.player.guardians.GetGuardianLevelByRefID(guardianID, oldLevel);
		GuardianLevel guardianLevelByID = Main.GuardianManager.modelContainer.GetGuardianLevelByID(guardianID, (int)guarnewLv.level);
		this.nowGuardian = Main.GuardianManager.modelContainer.GetGuardianByRefID(guardianID);
		string shareUnlockGuardianMessage = ShareUtil.GetShareUnlockGuardianMessage(this.nowGuardian.name);
		MonoSingleton<GameObjectUtil>.Instance.FindChildGameObject(this.gameObject, "ShareFacebook").GetComponent<ShareFacebookController>().shareMessage = shareUnlockGuardianMessage;
		MonoSingleton<GameObjectUtil>.Instance.FindChildGameObject(this.gameObject, "ShareLine").GetComponent<ShareLineController>().shareMessage = shareUnlockGuardianMessage;
		this.starGrid.GetComponent<StarGridReuseable>().GenerateStar((int)this.nowGuardian.star);
		UILabel component = MonoSingleton<GameObjectUtil>.Instance.FindChildGameObject(this.gameObject, "LevelLabel").GetComponent<UILabel>();
		component.text = "LEVEL " + guardianLevelByID.level + "!";
		// The sprite name is the element's string form plus "_EL", so an element whose name is X
		// uses the sprite X_EL.
		this._elementName = Main.GuardianManager.modelContainer.GetGuardianByRefID(guardianID).element.ToString() + "_EL";
		this.elementIcon.GetComponent<UI2DSprite>().sprite2D = MonoInstance<SpriteSheetUtil>.Instance.GetSpriteByName(this._elementName);
		// Level-up case: each row compares old and new values, so a stat that rose shows its arrow
		// and new number, and an unchanged stat shows only its old value.
		if (oldLevel != 0)
		{
			this.headLabel.GetComponent<UILabel>().text = "GUARDIAN LEVEL UP!";
			this.SetviewStatus(this.hpOld, this.hp, (int)guardianLevelByRefID.hp, (int)guarnewLv.hp);
			this.SetviewStatus(this.atkOld, this.atk, (int)guardianLevelByRefID.atk, (int)guarnewLv.atk);
			this.SetviewStatus(this.manaOld, this.mana, (int)guardianLevelByRefID.mg, (int)guarnewLv.mg);
			this.SetviewStatus(this.guarOld, this.guar, (int)guardianLevelByRefID.guardianRate, (int)guarnewLv.guardianRate);
			this.SetviewStatus(this.healOld, this.heal, (int)guardianLevelByRefID.healRate, (int)guarnewLv.healRate);
			this.SetviewStatus(this.coinOld, this.coin, (int)guardianLevelByRefID.coin, (int)guarnewLv.coin);
			this.SetviewStatus(this.criticalOld, this.critical, (int)guardianLevelByRefID.cri, (int)guarnewLv.cri);
			// Element levels are derived from the two guardian levels through GetPetElementValue
			// and rounded to the nearest integer before they are compared.
			int oldValue = Mathf.RoundToInt((float)Main.ElementManager.modelContainer.GetPetElementValue((int)guardianLevelByRefID.level));
			int newValue = Mathf.RoundToInt((float)Main.ElementManager.modelContainer.GetPetElementValue((int)guardianLevelByID.level));
			this.SetElementStatus(this.elementOld, this.element, oldValue, newValue);
		}
		else if (oldLevel == 0)
		{
			// Unlock case: the new stats are passed as the old values with 0 as the new value, so
			// each row shows only the starting value, with no arrow. A stat that is itself 0 hides
			// its row label.
			this.headLabel.GetComponent<UILabel>().text = "UNLOCK GUARDIAN!";
			this.SetviewStatus(this.hpOld, this.hp, (int)guarnewLv.hp, 0);
			this.SetviewStatus(this.atkOld, this.atk, (int)guarnewLv.atk, 0);
			this.SetviewStatus(this.manaOld, this.mana, (int)guarnewLv.mg, 0);
			this.SetviewStatus(this.guarOld, this.guar, (int)guarnewLv.guardianRate, 0);
			this.SetviewStatus(this.healOld, this.heal, (int)guarnewLv.healRate, 0);
			this.SetviewStatus(this.coinOld, this.coin, (int)guarnewLv.coin, 0);
			this.SetviewStatus(this.criticalOld, this.critical, (int)guarnewLv.cri, 0);
			int newValue2 = 1;
			this.SetElementStatus(this.elementOld, this.element, newValue2, 0);
		}
		UIEventListener.Get(this.button).onClick = (UIEventListener.VoidDelegate)Delegate.Combine(UIEventListener.Get(this.button).onClick, new UIEventListener.VoidDelegate(this.onClickAccept));
		// An unanimated hide deactivates the popup before the constructor returns, so it stays
		// invisible until Show.
		this.Hide(false, null);
	}

	/// <summary>
	/// Follows the same visibility rules as SetviewStatus, but the values are shown as "LV.n". The
	/// UpArrow sprite is found under the old label's parent.
	/// </summary>
	private void SetElementStatus(GameObject oldObj, GameObject newObj, int oldValue, int newValue)
	{
		UI2DSprite component = MonoSingleton<GameObjectUtil>.Instance.FindChildGameObject(oldObj.transform.parent.gameObject, "UpArrow").GetComponent<UI2DSprite>();
		UILabel component2 = oldObj.GetComponent<UILabel>();
		UILabel component3 = newObj.GetComponent<UILabel>();
		if (newValue - oldValue > 0)
		{
			component.alpha = 1f;
			component3.alpha = 1f;
			component3.text = "LV." + newValue;
		}
		else
		{
			component.alpha = 0f;
			component3.alpha = 0f;
		}
		if (oldValue == 0 && newValue == 0)
		{
			component2.alpha = 0f;
		}
		else
		{
			component2.alpha = 1f;
		}
		component2.text = "LV." + oldValue;
	}

	/// <summary>
	/// Sets the visibility of one stat row. The arrow and new label appear only when newValue is
	/// greater than oldValue, and the old label is hidden only when both values are 0. For example,
	/// 100 to 120 shows 100, the arrow and 120; 100 to 100 shows only 100; 0 to 0 shows nothing.
	/// The new label's text is not updated while it is hidden.
	/// </summary>
	private void SetviewStatus(GameObject oldObj, GameObject newObj, int oldValue, int newValue)
	{
		UI2DSprite component = MonoSingleton<GameObjectUtil>.Instance.FindChildGameObject(oldObj.transform.parent.gameObject, "UpArrow").GetComponent<UI2DSprite>();
		UILabel component2 = oldObj.GetComponent<UILabel>();
		UILabel component3 = newObj.GetComponent<UILabel>();
		if (newValue - oldValue > 0)
		{
			component.alpha = 1f;
			component3.alpha = 1f;
			component3.text = newValue.ToString();
		}
		else
		{
			component.alpha = 0f;
			component3.alpha = 0f;
		}
		if (oldValue == 0 && newValue == 0)
		{
			component2.alpha = 0f;
		}
		else
		{
			component2.alpha = 1f;
		}
		component2.text = oldValue.ToString();
	}

	/// <summary>
	/// GuardianLevelUpRenderer waits 0.3 seconds before running this callback. The callback
	/// initialises the guardian display, calls StepFront with "Foreground" and stops the loading
	/// indicator that ShowPopUp started.
	/// </summary>
	private void RenderGuardianIcon()
	{
		GuardianLevelUpRenderer component = this.gameObject.GetComponent<GuardianLevelUpRenderer>();
		component.StartRender(delegate
		{
			this._petInGuardian.Init(this.nowGuardian, false);
			this._petInGuardian.StepFront(1, "Foreground");
			this.loading.StopLoad();
		});
	}

	/// <summary>
	/// For an unlock, the GuardianGachaUnlock animation plays first at full scale. Its completion
	/// callback shrinks the popup to zero and then runs the normal pop-in. A level-up goes straight
	/// to the pop-in.
	/// </summary>
	public void Show(bool isAnimate, GuardianLevelUpDialog.AnimateFinishedDelegate finishedDelegate = null)
	{
		this.gameObject.SetActive(true);
		if (this.guardianOldLevel == 0)
		{
			this.gameObject.transform.localScale = new Vector3(1f, 1f, 1f);
			this.gameObject.GetComponent<GuardianGachaUnlock>().Init(this.nowGuardian, delegate
			{
				this.gameObject.transform.localScale = new Vector3(0f, 0f, 0f);
				this.ShowPopUp(isAnimate, finishedDelegate);
			});
		}
		else
		{
			this.ShowPopUp(isAnimate, finishedDelegate);
		}
	}

	/// <summary>
	/// Pops in over two tweens: a 0.01-second ease-out to 1.1 scale, then a settle back to 1 over
	/// 0.2 seconds, or instantly when not animated. The loading indicator, the delayed render and
	/// finishedDelegate all start in the first tween's finish handler, so finishedDelegate runs as
	/// the settle begins, not after it.
	/// </summary>
	private void ShowPopUp(bool isAnimate, GuardianLevelUpDialog.AnimateFinishedDelegate finishedDelegate = null)
	{
		float time = (!isAnimate) ? 0f : 0.2f;
		TweenScale tweenScale = TweenScale.Begin(this.gameObject, 0.01f, new Vector3(1.1f, 1.1f, 1.1f));
		tweenScale.method = UITweener.Method.EaseOut;
		EventDelegate eventDelegate = new EventDelegate(delegate
		{
			TweenScale.Begin(this.gameObject, time, new Vector3(1f, 1f, 1f));
			this.loading.StartLoad();
			this.RenderGuardianIcon();
			if (finishedDelegate.IsNotNull())
			{
				finishedDelegate.Invoke();
			}
		});
		// TweenScale.Begin reuses the tween component on this object, so oneShot keeps this
		// handler from running again when a later tween, such as Hide, finishes.
		eventDelegate.oneShot = true;
		tweenScale.AddOnFinished(eventDelegate);
	}

	/// <summary>
	/// Scales the popup to zero, then deactivates it and calls finishedDelegate.
	/// </summary>
	public void Hide(bool isAnimate, GuardianLevelUpDialog.AnimateFinishedDelegate finishedDelegate = null)
	{
		float time = (!isAnimate) ? 0f : 0.2f;
		TweenScale tweenScale = TweenScale.Begin(this.gameObject, time, new Vector3(0f, 0f, 0f));
		EventDelegate eventDelegate = new EventDelegate(delegate
		{
			this.gameObject.SetActive(false);
			if (finishedDelegate.IsNotNull())
			{
				finishedDelegate.Invoke();
			}
		});
		eventDelegate.oneShot = true;
		tweenScale.AddOnFinished(eventDelegate);
		// With no animation the finish handlers run and are cleared right away, so deactivation
		// and finishedDelegate happen before Hide returns.
		if (!isAnimate && tweenScale.onFinished.Count > 0)
		{
			EventDelegate.Execute(tweenScale.onFinished);
			tweenScale.onFinished.Clear();
		}
	}

	public void onClickAccept(GameObject unit)
	{
		// Disabling the button's collider blocks further clicks, so the close sequence starts only
		// once.
		unit.GetComponent<BoxCollider>().enabled = false;
		this.Destroy(true);
	}

	/// <summary>
	/// Clears the callbacks after invoking them, so any later call does nothing.
	/// </summary>
	public void AcceptLevelUp()
	{
		if (this.afterClose.IsNotNull())
		{
			this.afterClose();
			this.afterClose = null;
		}
	}

	/// <summary>
	/// Close callbacks run only after the hide tween finishes, and before the popup object is
	/// destroyed.
	/// </summary>
	public void Destroy(bool isAnimate)
	{
		this.Hide(isAnimate, delegate
		{
			this.AcceptLevelUp();
			UnityEngine.Object.Destroy(this.gameObject);
		});
	}
}
