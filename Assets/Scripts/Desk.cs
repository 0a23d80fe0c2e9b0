/*
 * A slot in a guardian deck that shows a guardian icon or a plus sign. In the Guardians and World
 * scenes it lets the player click, double-tap, or hold and drag the guardian out. init binds a
 * guardian and wires the press, drag and click listeners, and Clear unwires them and shows the
 * plus. Holding for half a second spawns a ball under DragPanel that Update moves with the
 * pointer, and the ball's collision reports decide on release between swapping with the touched
 * slot and removing the guardian. lockDesk and unlockDesk switch the ring sprite, the level label
 * and the unlock click.
 */
using System;
using UnityEngine;
using System.Collections;

public class Desk : MonoBehaviour, IGestureListener{

	public delegate void Action(int petID);

	public event Action OnRemovePetFromDesk;

	public delegate void ActionClick(Guardians pet);

	public event ActionClick OnClickGuardain;

	public delegate void ActionUnlockDeck(int slot);

	public event ActionUnlockDeck OnClickUnlock;

	public delegate void ActionSwapPet(Guardians guardian, int mineSlot, int slotToSwap);

	public event ActionSwapPet OnSwapGuardian;

	/// <summary>
	/// Guardian held by this slot; null while the slot shows the plus icon, because Clear resets
	/// it.
	/// </summary>
	Guardians _pet;

	public UI2DSprite petIcon;
	UI2DSprite _plusIcon;
	GameObject _dragObj;
	GameObject _touchLabel;
	
	public int slotIndex;

	bool _draging;
	/// <summary>
	/// True only in the Guardians or World scene; it decides whether init wires interaction and
	/// whether Start blanks a plus icon.
	/// </summary>
	bool _actionEvent;
	UIButtonScale _btscale = null;
    UI2DSprite _lockIcon;

    public bool lockEvent = false;
	
	/// <summary>
	/// Keeps repeated lockDesk calls from subscribing onClickUnlockDeck more than once.
	/// </summary>
	bool _enableClick = false;
	public int deskIndex;
	
	/// <summary>
	/// Last collision report from the drag ball (whether it touches another slot, and that slot's
	/// index in _slotToSwap); it is read and reset on release.
	/// </summary>
	bool _isContactObject;
	UI2DSprite _ringBallGlass;
	UILabel _lvLabel;
	public GameObject ball;
	int _slotToSwap;

	void Awake(){
		_actionEvent = Main.GameManager.onScene == GameManager.Scene.Guardians
			|| Main.GameManager.onScene ==  GameManager.Scene.World;
		_ringBallGlass = GameObjectUtil.Instance.FindChildGameObject(gameObject, "Ring").GetComponent<UI2DSprite>();
		petIcon = GameObjectUtil.Instance.FindChildGameObject(gameObject, "PetIcon").GetComponent<UI2DSprite>();
		_touchLabel = GameObjectUtil.Instance.FindChildGameObject(gameObject, "LockLabel");
	}

	// Use this for initialization
	void Start () {
		// Compares sprite names, so outside the interactive scenes a slot still showing the plus
		// sprite is blanked, while a guardian icon is kept.
		string currentIcon = petIcon.sprite2D.name;
		string plusIcon = SpriteSheetUtil.Instance.GetSpriteByName("plus").name;
		UIButtonScale scale = gameObject.GetComponent<UIButtonScale>();
		if(!_actionEvent){
			scale.enabled = false;
			petIcon.sprite2D = currentIcon != plusIcon ? petIcon.sprite2D : null;
		}
	}
	
	public void SetUpGesture(){
		// Adds the detector only if it is missing, so repeated init calls through Replace don't
		// stack components.
		if(GetComponent<GestureDetector>().IsNull()){
			gameObject.AddComponent<GestureDetector>();
		}
		GetComponent<UIWidget>().useDetectGesture = true;
		GetComponent<UIWidget>().gestureListener = this;

	}
	
	public void OnGestureDown(GameObject go){
		Debug.Log("DOWN");
	}
	
	public void OnGestureShowPress(GameObject go){
		Debug.Log("OnShowPress");
	}
	
	public  bool OnGestureSingleTapUp(GameObject go){
		Debug.Log("OnSingleTapUp");
		return true;
	}
	
	public  bool OnGestureDoubleTap(GameObject go){
		// Double tap empties the slot and raises OnRemovePetFromDesk; on an empty slot it does
		// nothing.
		if(_pet.IsNotNull()){
			Remove(_pet);	
		}
		return true;
	}
	
	public  bool OnGestureScroll(GameObject go, Vector2 distance){
		// A scroll gesture hands control back to the enclosing scroll view, which delayToSelect
		// turns off while a guardian is carried.
		GetComponent<UIDragScrollView>().enabled = true;
		return true;
	}
	
	public  void OnGestureLongPress(GameObject go){

	}
	
	public  bool OnGestureFling(GameObject go, Vector3 mouseDownPosition, Vector3 mouseUpPosition, Vector2 velocity){
		return true;
	}

	public void init(Guardians pet){
		_pet = pet;
		petIcon.sprite2D = SpriteSheetUtil.Instance.GetSpriteByName("icon_guardian_" + _pet.path.ToLower());
		UIButtonScale scale = gameObject.GetComponent<UIButtonScale>();
		_actionEvent = Main.GameManager.onScene == GameManager.Scene.Guardians
			|| Main.GameManager.onScene ==  GameManager.Scene.World;
		// Listeners are added with +=, so each call adds another subscription; Replace runs Clear
		// first to remove the previous ones. A locked slot gets no interaction listeners.
		if(_actionEvent && !lockEvent){
			scale.enabled = true;
				UIEventListener.Get(gameObject).onPress += OnPressHolding;
				UIEventListener.Get(gameObject).onDrag += OnDraging;
				UIEventListener.Get(gameObject).onClick += onClickGuardainInDeck;
			}
	
		SetUpGesture();
	}

	void onClickUnlockDeck(GameObject unit){
		Debug.Log("onClickUnlockDeck :: " + slotIndex);
		if(OnClickUnlock.IsNotNull()){
			OnClickUnlock(slotIndex);
		}
	}

	void onClickGuardainInDeck(GameObject unit){
		if(OnClickGuardain.IsNotNull() && _pet != null){
			OnClickGuardain(_pet);
		}
	}

	public void unlockDesk(){
		_ringBallGlass = GameObjectUtil.Instance.FindChildGameObject(gameObject, "Ring").GetComponent<UI2DSprite>();
		_ringBallGlass.sprite2D = SpriteSheetUtil.Instance.GetSpriteByName("button_glass");
		_lvLabel = GameObjectUtil.Instance.FindChildGameObject(gameObject, "LvLabel").GetComponent<UILabel>();
		_lvLabel.enabled = false;
		lockEvent = false;
		// Unlocking drops the unlock click and stops the ready pulse, which also hides the touch
		// label.
		UIEventListener.Get(gameObject).onClick -= onClickUnlockDeck;
		AnimationSlotReadyUnlock(false);
	}

	public void lockDesk(){
		_ringBallGlass = GameObjectUtil.Instance.FindChildGameObject(gameObject, "Ring").GetComponent<UI2DSprite>();
		_ringBallGlass.sprite2D = SpriteSheetUtil.Instance.GetSpriteByName("button_glass_lock");
		_lvLabel = GameObjectUtil.Instance.FindChildGameObject(gameObject, "LvLabel").GetComponent<UILabel>();
		_lvLabel.enabled = true;
		lockEvent = true;
		if(!_enableClick){
			_enableClick = true;
			UIEventListener.Get(gameObject).onClick += onClickUnlockDeck;
		}

	}

    public void SetLevelLabel(int level) {
        // _lvLabel is looked up by lockDesk or unlockDesk, so one of them must run first; level 5
        // shows "LV.5".
        _lvLabel.text = "LV." + level;
	}

	public void AnimationSlotReadyUnlock(bool isAnimation){
		_touchLabel.gameObject.SetActive(isAnimation);
		// An instant tween to the current scale replaces any running scale tween, which stops an
		// earlier pulse.
		TweenScale.Begin(_ringBallGlass.gameObject, 0f, _ringBallGlass.transform.localScale);
		if(isAnimation){
			// Pulses x and y up by 0.05 and back every 0.3 s, e.g. from 1 to 1.05.
			TweenScale tween = TweenScale.Begin(_ringBallGlass.gameObject, .3f, 
				new Vector3(_ringBallGlass.transform.localScale.x + .05f, _ringBallGlass.transform.localScale.y + 0.05f, _ringBallGlass.transform.localScale.z));
			tween.style = UITweener.Style.PingPong;
			tween.method = UITweener.Method.EaseInOut;
		}
	}

	void OnPressHolding(GameObject unit, bool state){
		UIDragScrollView dragScroll = unit.GetComponent<UIDragScrollView>();
		// A press starts a half-second timer before pickup; releasing sooner cancels it through
		// StopAllCoroutines.
		if (state) {
			StartCoroutine(delayToSelect(dragScroll));
		} else {
			StopAllCoroutines();
			dragScroll.enabled = true;
			_draging = false;
			// Only a picked-up guardian reaches this branch. The contact flag is copied and reset
			// before any event, so the next drag starts clean. A drop outside every slot removes
			// the guardian, and a drop on a slot raises a swap with that slot's index.
			if(_dragObj != null){
				_dragObj.GetComponent<ObjectDrag>().OnCollition -= HandleOnCollition;
				Destroy(_dragObj.gameObject);
				bool isContact = _isContactObject;
				_isContactObject = false;
				if(!isContact){
					Remove(_pet);
				}else{
					if(OnSwapGuardian.IsNotNull()){
						OnSwapGuardian(_pet, slotIndex, _slotToSwap);
					}
				}
			}
		}
	}


	public bool IsStart{
		get{
			return true;
		}
	}

	void Update()
	{

		// Moves the ball to the pointer each frame, once a drag has begun and a ball exists.
		if(_draging){
			if(_dragObj != null){
				Vector3 mouseposition = UICamera.mainCamera.ScreenToWorldPoint(Input.mousePosition);
				_dragObj.transform.position = mouseposition;
			}
		
		}
	}

	IEnumerator delayToSelect(UIDragScrollView uiScroll){
		// After 0.5 s of holding, scrolling is turned off and a ball with the guardian's icon is
		// spawned under the object named DragPanel.
		yield return new WaitForSeconds(.5f);
		uiScroll.enabled = false;
		
		GameObject panel = GameObject.Find("DragPanel");
		GameObject ringBall = GameObjectUtil.Instance.AddChild(panel, ball);

		GameObject icon = GameObjectUtil.Instance.FindChildGameObject(ringBall, "Icon");
		UI2DSprite uiIcon = icon.GetComponent<UI2DSprite>();
		uiIcon.sprite2D =  SpriteSheetUtil.Instance.GetSpriteByName("icon_guardian_" + _pet.path.ToLower());

		// Sets alpha to 0 at once, then fades it to 1 over 0.2 s.
		TweenAlpha.Begin(ringBall, 0f, 0f);
		TweenAlpha.Begin(ringBall, .2f, 1f);

		_dragObj = ringBall;
		_dragObj.GetComponent<ObjectDrag>().OnCollition += HandleOnCollition;

		// Places the ball at the pointer right away, because Update moves it only after a drag
		// event.
		Vector3 mouseposition = UICamera.mainCamera.ScreenToWorldPoint(Input.mousePosition);
		_dragObj.transform.position = mouseposition;
	}

	void HandleOnCollition (bool col, int collisionIndex)
	{
		_isContactObject = col;
		_slotToSwap = collisionIndex;
	}

	void OnDraging(GameObject unit, Vector2 delta){
		// A drag before the 0.5 s delay cancels the pickup, so the motion scrolls the list
		// instead.
		StopAllCoroutines();
		_draging = true;
	}

	public Guardians GetguardianBean{
		get{
			return _pet;
		}
	}

	public void Add(Guardians gd){
		init(gd);
		if(Main.GameManager.onScene == GameManager.Scene.Guardians){
			GuardianSceneController _gueGuardianSceneController = GuardianSceneController.Instance;
			// A particle burst plays at the slot only in the Guardians scene.
			ParticleEmitterUtil.Instance.Emit(_gueGuardianSceneController.particlePref, this.transform.position);
		}
	}

	public void Replace(Guardians pet){
		Clear();
		if(Main.GameManager.onScene == GameManager.Scene.Guardians){
			GuardianSceneController _gueGuardianSceneController = GuardianSceneController.Instance;
			ParticleEmitterUtil.Instance.Emit(_gueGuardianSceneController.particlePref, this.transform.position);
		}
		init(pet);
	}

	public void Clear(){
		petIcon.sprite2D = null;
		UIEventListener.Get(gameObject).onPress -= OnPressHolding;
		UIEventListener.Get(gameObject).onDrag -= OnDraging;
		UIEventListener.Get(gameObject).onClick -= onClickGuardainInDeck;
		_pet = null;
		ShowIcon();
	}

	public void Remove(Guardians pet){
		Clear();
		if(OnRemovePetFromDesk.IsNotNull()){
			// pet must be non-null; its refID is read from the argument, because Clear has already
			// set _pet to null.
			OnRemovePetFromDesk((int)pet.refID);
		}
	}

	public void ShowIcon(){
		petIcon.sprite2D = SpriteSheetUtil.Instance.GetSpriteByName("plus");
	}
}
