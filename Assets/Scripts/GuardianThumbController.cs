/*
 * Builds and manages the scrolling grid of guardian thumbnails. Init must run first to find the
 * grid, panel and loading screen and to load the thumb and drag-ball prefabs. AddThumbnail starts
 * RenderPetThumb, which creates one thumb per guardian behind a loading screen and then raises
 * OnDrawThumbComplete. Pressing a thumb for 0.2 s spawns a ring ball that follows the pointer in
 * Update. ObjectDrag reports which desk slot the ball overlaps, and releasing over one raises
 * OnDropPetToDesk. SortThumb sorts the player's guardian list and rebuilds every thumb from it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GuardianThumbController : MonoBehaviour
{
	public delegate void ActionClick(Guardians pet);
	
	public delegate void ActionDrag(Guardians pet, int collisionIndex);
	
	public delegate void ActionDrawThumbComplete();
	
	private UIGrid _thumbGridPnel;

	private string _elementName;

	/// <summary>
	/// Guardians whose thumbs were built as usable (level above 0), in build order.
	/// </summary>
	private List<Guardians> _isShow = new List<Guardians>();

	/// <summary>
	/// Guardians at level 0, whose thumbs are dimmed and show soul progress.
	/// </summary>
	private List<Guardians> _unShow = new List<Guardians>();

	/// <summary>
	/// Count of usable thumbs from the last build; reset to 0 at the start of each build.
	/// </summary>
	private int _thumbIsOn;

	private int _maxThumb;

	/// <summary>
	/// Thumb treated as already selected; onClickThumb ignores clicks on it.
	/// </summary>
	private GameObject _currentThumbSeleted;

	private Guardians _currentSelected;

	private GameObject _dragObj;

	private GameObject _currentUnit;

	private bool _isCollision;

	/// <summary>
	/// Buffer filled by addSort and handed to AddThumbnail when the grid is rebuilt.
	/// </summary>
	private List<Guardians> _petNewList = new List<Guardians>();

	private int _sortElementCount;

	private UIDragScrollView _uiDragScroll;

	private UIDragDropItem _uiDragAndDropItem;

	/// <summary>
	/// Slot index from the last ObjectDrag collision report, read when the press is released.
	/// </summary>
	private int _collisionIndex;

	private bool _isHold;

	private bool _isClick;

	/// <summary>
	/// Set by any drag on a usable thumb; Update moves the ball only while this is set and a ball
	/// exists.
	/// </summary>
	private bool _draging;

	private GameObject _ball;

	private UIPanel _panel;

	private MiniLoading _Miniload;

	private bool _isRenderThumb;

	private int _deskIndex;

	private GameObject _thumb;

	public event ActionClick OnClickThumb;
	
	public event ActionDrag OnDropPetToDesk;
	
	public event ActionDrawThumbComplete OnDrawThumbComplete;
	
	/// <summary>
	/// Number of level-above-0 thumbs counted in the most recent build.
	/// </summary>
	public int thumbsOnCount => this._thumbIsOn;

	/// <summary>
	/// Expects a child named "ThumbGrid" with a UIGrid, a UIPanel on this object and a
	/// "LoadingScreen" sibling under the parent; the loading screen starts hidden.
	/// </summary>
	public void Init()
	{
		this._thumbGridPnel = MonoSingleton<GameObjectUtil>.Instance.FindChildGameObject(base.gameObject, "ThumbGrid").GetComponent<UIGrid>();
		this._ball = (GameObject)Resources.Load("Prefabs/RingBallDrag", typeof(GameObject));
		this._panel = base.gameObject.GetComponent<UIPanel>();
		this._Miniload = MonoSingleton<GameObjectUtil>.Instance.FindChildGameObject(base.gameObject.transform.parent.gameObject, "LoadingScreen").GetComponent<MiniLoading>();
		this._Miniload.gameObject.SetActive(false);
		this._thumb = Resources.Load("Prefabs/PetThumb") as GameObject;
	}

	public void AddThumbnail(List<Guardians> pets)
	{
		// Started by method name, with the list as the coroutine's single argument.
		this.StartCoroutine("RenderPetThumb", pets);
	}

	public bool IsRenderingThumb()
	{
		return this._isRenderThumb;
	}

	/// <summary>
	/// Returns the grid child at that position, so the index follows the grid's child order, not
	/// guardian ids.
	/// </summary>
	public GameObject GetGuardianAnyThumb(int thumbIndex)
	{
		return this._thumbGridPnel.GetChild(thumbIndex).gameObject;
	}

	/// <summary>
	/// Builds all thumbs in the same frame and enables the grid only after the loop. Unlike
	/// RenderPetThumb, it attaches no handlers to level-0 thumbs.
	/// </summary>
	private void RearrangeThumbnail(List<Guardians> pets)
	{
		this._thumbIsOn = 0;
		this._panel.enabled = false;
		this._Miniload.StartLoad();
		this._Miniload.gameObject.SetActive(true);
		this._isRenderThumb = true;
		this._thumbGridPnel.Reposition();
		foreach (Guardians pet in pets)
		{
			GameObject gameObject = MonoSingleton<GameObjectUtil>.Instance.AddChild(this._thumbGridPnel.gameObject, this._thumb);
			GameObject soulWidget = MonoSingleton<GameObjectUtil>.Instance.FindChildGameObject(gameObject, "SoulWidget");
			UIGrid component = MonoSingleton<GameObjectUtil>.Instance.FindChildGameObject(gameObject, "StarGrid").GetComponent<UIGrid>();
			UILabel component2 = MonoSingleton<GameObjectUtil>.Instance.FindChildGameObject(gameObject, "ThumbLabel").GetComponent<UILabel>();
			UI2DSprite component3 = MonoSingleton<GameObjectUtil>.Instance.FindChildGameObject(gameObject, "ElementBall").GetComponent<UI2DSprite>();
			GameObject gameObject2 = MonoSingleton<GameObjectUtil>.Instance.FindChildGameObject(gameObject, "RingBall");
			UI2DSprite component4 = MonoSingleton<GameObjectUtil>.Instance.FindChildGameObject(gameObject2, "Icon").GetComponent<UI2DSprite>();
			UI2DSprite component5 = MonoSingleton<GameObjectUtil>.Instance.FindChildGameObject(gameObject, "Background").GetComponent<UI2DSprite>();
			GuardianThumb component6 = gameObject.GetComponent<GuardianThumb>();
			gameObject.GetComponent<UIButtonScale>();
			component6.addDelegate();
			// Hides every star, then shows the first pet.star of them; e.g. 3 stars on a 5-star
			// grid leaves the last two hidden.
			for (int i = 0; i < component.GetChildList().Count; i++)
			{
				component.GetChild(i).transform.gameObject.SetActive(false);
			}
			for (int j = 0; j < (int)pet.star; j++)
			{
				component.GetChild(j).transform.gameObject.SetActive(true);
			}
			component2.text = pet.name;
			soulWidget.SetActive(!pet.isOn);
			if (pet.level == 0)
			{
				UISlider component7 = MonoSingleton<GameObjectUtil>.Instance.FindChildGameObject(soulWidget, "SoulProgress").GetComponent<UISlider>();
				UILabel component8 = MonoSingleton<GameObjectUtil>.Instance.FindChildGameObject(soulWidget, "SoulProgressValue").GetComponent<UILabel>();
				UILabel component9 = MonoSingleton<GameObjectUtil>.Instance.FindChildGameObject(soulWidget, "SoulName").GetComponent<UILabel>();
				int num = 0;
				if (pet.GetGuardianLevelFromLevel(pet.level).maxSoul.IsNotNull())
				{
					num = (int)pet.GetGuardianLevelFromLevel(pet.level).maxSoul;
				}
				// Soul progress as a fraction, e.g. 30 soul of a maxSoul of 50 gives 0.6 and the
				// label "30/50".
				component7.value = (float)(int)pet.soul / (float)num;
				component8.text = pet.soul + "/" + num;
				component9.text = pet.name;
				component5.alpha = 0.65f;
				// The last level-0 thumb built becomes the current selection, so a click on it is
				// ignored until another thumb is selected.
				this._currentThumbSeleted = component6.gameObject;
				this._unShow.Add(pet);
			}
			else
			{
				component5.alpha = 1f;
				this._thumbIsOn++;
				component6.OnClick += this.onClickThumb;
				component6.OnDrage += this.OnDraging;
				component6.OnPress += this.OnPressHold;
				this._isShow.Add(pet);
			}
			component4.sprite2D = MonoInstance<SpriteSheetUtil>.Instance.GetSpriteByName("icon_guardian_" + pet.path.ToLower());
			component3.sprite2D = MonoInstance<SpriteSheetUtil>.Instance.GetSpriteByName(this.chaeckElement(pet.element));
			gameObject.GetComponent<PetThumbnailProproties>().petProperties = pet;
		}
		this._Miniload.StopLoad();
		this._Miniload.gameObject.SetActive(false);
		this._isRenderThumb = false;
		this._petNewList.Clear();
		this._petNewList = new List<Guardians>();
		this._thumbGridPnel.enabled = true;
		this._panel.enabled = true;
		if (this.OnDrawThumbComplete.IsNotNull())
		{
			this.OnDrawThumbComplete();
		}
	}

	/// <summary>
	/// Disables the panel and shows the loading screen while every thumb is instantiated in one
	/// frame, then finishes on the next frame.
	/// </summary>
	private IEnumerator RenderPetThumb(List<Guardians> pets)
	{
		this._thumbIsOn = 0;
		this._panel.enabled = false;
		this._Miniload.StartLoad();
		this._Miniload.gameObject.SetActive(true);
		this._isRenderThumb = true;
		this._thumbGridPnel.Reposition();
		foreach (Guardians pet in pets)
		{
			GameObject petThumb = MonoSingleton<GameObjectUtil>.Instance.AddChild(this._thumbGridPnel.gameObject, this._thumb);
			GameObject soulWidget = MonoSingleton<GameObjectUtil>.Instance.FindChildGameObject(petThumb, "SoulWidget");
			UIGrid starGrid = MonoSingleton<GameObjectUtil>.Instance.FindChildGameObject(petThumb, "StarGrid").GetComponent<UIGrid>();
			UILabel nameLabel = MonoSingleton<GameObjectUtil>.Instance.FindChildGameObject(petThumb, "ThumbLabel").GetComponent<UILabel>();
			UI2DSprite _elementIcon = MonoSingleton<GameObjectUtil>.Instance.FindChildGameObject(petThumb, "ElementBall").GetComponent<UI2DSprite>();
			GameObject _ringBall = MonoSingleton<GameObjectUtil>.Instance.FindChildGameObject(petThumb, "RingBall");
			UI2DSprite _petIcon = MonoSingleton<GameObjectUtil>.Instance.FindChildGameObject(_ringBall, "Icon").GetComponent<UI2DSprite>();
			UI2DSprite _thumbBG = MonoSingleton<GameObjectUtil>.Instance.FindChildGameObject(petThumb, "Background").GetComponent<UI2DSprite>();
			GuardianThumb thumbComp = petThumb.GetComponent<GuardianThumb>();
			petThumb.GetComponent<UIButtonScale>();
			thumbComp.addDelegate();
			// Enabled on every pass so the grid lays out the new children.
			_thumbGridPnel.enabled = true;
			for (int i = 0; i < starGrid.GetChildList().Count; i++)
			{
				starGrid.GetChild(i).transform.gameObject.SetActive(false);
			}
			for (int j = 0; j < (int)pet.star; j++)
			{
				starGrid.GetChild(j).transform.gameObject.SetActive(true);
			}
			nameLabel.text = pet.name;
			soulWidget.SetActive(!pet.isOn);
			// Level-0 thumbs get a dimmed background and soul progress. They answer to clicks but
			// have no press or drag handlers, so they can't be dragged to a desk.
			if (pet.level == 0)
			{
				UISlider soulProGress = MonoSingleton<GameObjectUtil>.Instance.FindChildGameObject(soulWidget, "SoulProgress").GetComponent<UISlider>();
				UILabel soulLabel = MonoSingleton<GameObjectUtil>.Instance.FindChildGameObject(soulWidget, "SoulProgressValue").GetComponent<UILabel>();
				UILabel soulName = MonoSingleton<GameObjectUtil>.Instance.FindChildGameObject(soulWidget, "SoulName").GetComponent<UILabel>();
				int maxSoul = 0;
				if (pet.GetGuardianLevelFromLevel(pet.level).maxSoul.IsNotNull())
				{
					maxSoul = (int)pet.GetGuardianLevelFromLevel(pet.level).maxSoul;
				}
				soulProGress.value = (float)(int)pet.soul / (float)maxSoul;
				soulLabel.text = pet.soul + "/" + maxSoul;
				soulName.text = pet.name;
				_thumbBG.alpha = 0.65f;
				_currentThumbSeleted = thumbComp.gameObject;
				_unShow.Add(pet);
				thumbComp.OnClick += onClickThumb;
			}
			else
			{
				_thumbBG.alpha = 1f;
				_thumbIsOn++;
				thumbComp.OnClick += onClickThumb;
				thumbComp.OnDrage += OnDraging;
				thumbComp.OnPress += OnPressHold;
				_isShow.Add(pet);
			}
			_petIcon.sprite2D = MonoInstance<SpriteSheetUtil>.Instance.GetSpriteByName("icon_guardian_" + pet.path.ToLower());
			_elementIcon.sprite2D = MonoInstance<SpriteSheetUtil>.Instance.GetSpriteByName(chaeckElement(pet.element));
			petThumb.GetComponent<PetThumbnailProproties>().petProperties = pet;
		}
		// Waits one frame, so the panel returns and listeners of OnDrawThumbComplete run a frame
		// after the thumbs were created.
		yield return null;
		_panel.enabled = true;
		_Miniload.StopLoad();
		_Miniload.gameObject.SetActive(false);
		_isRenderThumb = false;
		// When called from removeCurrentObj, pets is this same list. It is cleared only after the
		// loop, then replaced with a new list so the next sort starts empty.
		_petNewList.Clear();
		_petNewList = new List<Guardians>();
		if (OnDrawThumbComplete.IsNotNull())
		{
			OnDrawThumbComplete();
		}
	}

	/// <summary>
	/// Highlights thumbs whose guardian is on the desk. It first resets every ring ball to full
	/// alpha, then dims to 0.5 each thumb whose guardian id matches one in pets. A null list leaves
	/// all thumbs unchanged.
	/// </summary>
	public void OnDeskActive(List<Guardians> pets)
	{
		if (pets.IsNull())
		{
			return;
		}
		List<GameObject> list = new List<GameObject>();
		for (int i = 0; i < this._thumbGridPnel.GetChildList().Count; i++)
		{
			GameObject gameObject = this._thumbGridPnel.GetChild(i).gameObject;
			MonoSingleton<GameObjectUtil>.Instance.FindChildGameObject(gameObject, "RingBall").GetComponent<UI2DSprite>().alpha = 1f;
		}
		foreach (Guardians pet in pets)
		{
			for (int j = 0; j < this._thumbGridPnel.GetChildList().Count; j++)
			{
				GameObject gameObject2 = this._thumbGridPnel.GetChild(j).gameObject;
				Guardians petProperties = gameObject2.GetComponent<PetThumbnailProproties>().petProperties;
				if (pet.id == petProperties.id)
				{
					list.Add(gameObject2);
				}
			}
		}
		foreach (GameObject item in list)
		{
			MonoSingleton<GameObjectUtil>.Instance.FindChildGameObject(item, "RingBall").GetComponent<UI2DSprite>().alpha = 0.5f;
		}
	}

	public void SetThumbToFight(int petID, int deskIndex)
	{
		for (int i = 0; i < this._thumbGridPnel.GetChildList().Count; i++)
		{
			GameObject gameObject = this._thumbGridPnel.GetChild(i).gameObject;
			gameObject.GetComponent<UIButtonScale>();
		}
	}

	public void SetThumbToLeave(int petID, int deskIndex)
	{
		for (int i = 0; i < this._thumbGridPnel.GetChildList().Count; i++)
		{
			GameObject gameObject = this._thumbGridPnel.GetChild(i).gameObject;
			gameObject.GetComponent<UIButtonScale>();
		}
	}

	/// <summary>
	/// Sorts the player's own guardiansList in place, so the new order persists on the player data,
	/// then rebuilds the grid. An unknown sortType does nothing.
	/// </summary>
	public void SortThumb(string sortType)
	{
		switch (sortType)
		{
		case "element":
			Main.GameManager.player.guardians.guardiansList.Sort(new SortGuardianByElementHelper());
			addSort(Main.GameManager.player.guardians.guardiansList);
			break;
		case "star":
			Main.GameManager.player.guardians.guardiansList.Sort(new SortGuardianByStarHelper());
			addSort(Main.GameManager.player.guardians.guardiansList);
			break;
		case "normal":
			Main.GameManager.player.guardians.guardiansList.Sort(new SortGuardianByDefaultHelper());
			addSort(Main.GameManager.player.guardians.guardiansList);
			break;
		}
	}

	/// <summary>
	/// Returns whichever guardian has fewer stars, keeping current on a tie.
	/// </summary>
	private Guardians MinValue(Guardians current, Guardians target)
	{
		if ((int)current.star > (int)target.star)
		{
			current = target;
		}
		return current;
	}

	private void addSort(List<Guardians> pets)
	{
		foreach (Guardians pet in pets)
		{
			this._petNewList.Add(pet);
		}
		this.removeCurrentObj();
	}

	/// <summary>
	/// Tears down every thumb and renders _petNewList again. The while loop ends because
	/// NGUITools.Destroy detaches the child from the grid at once; a plain Object.Destroy would
	/// leave childCount unchanged until the end of the frame.
	/// </summary>
	private void removeCurrentObj()
	{
		if (this._thumbGridPnel.IsNotNull())
		{
			Transform transform = this._thumbGridPnel.transform;
			while (transform.childCount > 0)
			{
				UIEventListener.Get(transform.GetChild(0).gameObject).onClick -= this.onClickThumb;
				NGUITools.Destroy(transform.GetChild(0).gameObject);
			}
			this.AddThumbnail(this._petNewList);
		}
	}

	/// <summary>
	/// Builds the element sprite name from the enum name, e.g. Fire gives "Fire_EL".
	/// </summary>
	private string chaeckElement(ElementType el)
	{
		return el + "_EL";
	}

	/// <summary>
	/// Same teardown as removeCurrentObj but without rebuilding. It also empties the shown and
	/// unshown lists, while _thumbIsOn keeps its value until the next build.
	/// </summary>
	public void JustremoveOnly()
	{
		if (this._thumbGridPnel.IsNotNull())
		{
			Transform transform = this._thumbGridPnel.transform;
			while (transform.childCount > 0)
			{
				UIEventListener.Get(transform.GetChild(0).gameObject).onClick -= this.onClickThumb;
				NGUITools.Destroy(transform.GetChild(0).gameObject);
			}
			this._petNewList.Clear();
			this._isShow.Clear();
			this._unShow.Clear();
		}
	}

	/// <summary>
	/// Lets outside code run the normal click selection on a given thumb.
	/// </summary>
	public void TutorialClickThumb(GameObject unit)
	{
		this.onClickThumb(unit);
	}

	/// <summary>
	/// The selection changes only when OnClickThumb has a subscriber, so with no listener repeated
	/// clicks keep going through.
	/// </summary>
	private void onClickThumb(GameObject unit)
	{
		if (unit == this._currentThumbSeleted)
		{
			return;
		}
		if (this.OnClickThumb.IsNotNull())
		{
			this._currentThumbSeleted = unit;
			this.OnClickThumb(unit.GetComponent<PetThumbnailProproties>().petProperties);
		}
	}

	/// <summary>
	/// On press, schedules delayToSelect and records the pressed guardian. On release, cancels a
	/// pending delay, so a press shorter than 0.2 s creates no ball, then restores scrolling and
	/// scale. If a ball exists, it raises the drop only when the left mouse button came up this
	/// frame and the last collision report was true, and then destroys the ball.
	/// </summary>
	private void OnPressHold(GameObject unit, bool state)
	{
		UIDragScrollView component = unit.GetComponent<UIDragScrollView>();
		if (state)
		{
			this.StartCoroutine(this.delayToSelect(component));
			this._currentSelected = unit.GetComponent<PetThumbnailProproties>().petProperties;
			this._currentUnit = unit;
			return;
		}
		this.StopAllCoroutines();
		component.enabled = true;
		this._draging = false;
		TweenScale.Begin(this._currentUnit, 0.2f, new Vector3(1f, 1f, 1f));
		// _dragObj is never set back to null, but Unity's overloaded == reports a destroyed object
		// as null, so later checks skip it.
		if (this._dragObj != null)
		{
			if (Input.GetMouseButtonUp(0) && this._isCollision)
			{
				this._isCollision = false;
				if (this.OnDropPetToDesk.IsNotNull())
				{
					this.OnDropPetToDesk(this._currentSelected, this._collisionIndex);
				}
			}
			UnityEngine.Object.Destroy(this._dragObj.gameObject);
		}
	}

	/// <summary>
	/// A drag before the 0.2 s hold ends cancels delayToSelect, so the list scrolls instead of
	/// spawning a ball.
	/// </summary>
	private void OnDraging(GameObject unit, Vector2 delta)
	{
		this.StopAllCoroutines();
		this._draging = true;
	}

	private void Update()
	{
		if (this._draging && this._dragObj != null)
		{
			// Converts the pointer through the NGUI camera so the ball sits under the cursor in
			// world space.
			Vector3 position = UICamera.mainCamera.ScreenToWorldPoint(Input.mousePosition);
			this._dragObj.transform.position = position;
		}
	}

	/// <summary>
	/// After a 0.2 s hold, disables scrolling on the pressed thumb so further drags move the ball,
	/// not the list. It spawns the ring ball under the parent's "DragPanel" with the guardian's
	/// icon, shrinks the thumb to 0.95, subscribes to the ball's collision reports, and selects the
	/// guardian as a click would.
	/// </summary>
	private IEnumerator delayToSelect(UIDragScrollView uiScroll)
	{
		yield return new WaitForSeconds(0.2f);
		uiScroll.enabled = false;
		GameObject panel = MonoSingleton<GameObjectUtil>.Instance.FindChildGameObject(base.gameObject.transform.parent.gameObject, "DragPanel");
		GameObject ringBall = MonoSingleton<GameObjectUtil>.Instance.AddChild(panel, this._ball);
		GameObject icon = MonoSingleton<GameObjectUtil>.Instance.FindChildGameObject(ringBall, "Icon");
		UI2DSprite uiIcon = icon.GetComponent<UI2DSprite>();
		uiIcon.sprite2D = MonoInstance<SpriteSheetUtil>.Instance.GetSpriteByName("icon_guardian_" + uiScroll.gameObject.GetComponent<PetThumbnailProproties>().petProperties.path.ToLower());
		// The zero-duration tween sets alpha to 0 at once, so the second tween fades the ball in
		// from invisible over 0.2 s.
		TweenAlpha.Begin(ringBall, 0f, 0f);
		TweenAlpha.Begin(ringBall, 0.2f, 1f);
		TweenScale.Begin(this._currentUnit, 0.2f, new Vector3(0.95f, 0.95f, 0.95f));
		this._dragObj = ringBall;
		Vector3 mouseposition = UICamera.mainCamera.ScreenToWorldPoint(Input.mousePosition);
		this._dragObj.transform.position = mouseposition;
		ObjectDrag _dragComp = this._dragObj.GetComponent<ObjectDrag>();
		_dragComp.OnCollition += this.HandleOnCollition;
		if (uiScroll.gameObject != this._currentThumbSeleted && this.OnClickThumb.IsNotNull())
		{
			this._currentThumbSeleted = uiScroll.gameObject;
			this.OnClickThumb(uiScroll.gameObject.GetComponent<PetThumbnailProproties>().petProperties);
		}
	}

	/// <summary>
	/// Stores only the latest report; the release in OnPressHold decides from these values.
	/// </summary>
	private void HandleOnCollition(bool col, int collisionIndex)
	{
		this._isCollision = col;
		this._collisionIndex = collisionIndex;
	}
}
