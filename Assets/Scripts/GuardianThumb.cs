/*
 * Handles one guardian thumbnail in the grid. Gestures arrive through the widget's gesture
 * listener, and NGUI click, press and drag events are passed on through this class's own events
 * once addDelegate has run. A double tap places the thumbnail's guardian on the active desk
 * through the scene controller. Press and drag forwarding is blocked on each frame the icon sprite
 * is not fully opaque.
 */
using System;
using UnityEngine;

public class GuardianThumb : MonoBehaviour, IGestureListener {
	#region Public Delegate
	public delegate void ActionClick	(GameObject unit);
	public delegate void ActionDrag		(GameObject unit, Vector2 delta);
	public delegate void ActionPress	(GameObject unit, bool state);
	#endregion

	#region Public Event
	public event 	ActionClick 		OnClick = null;
	public event 	ActionPress			OnPress;
	public event 	ActionDrag 			OnDrage = null;
	#endregion

	#region Private Attribute
	bool _isLockEvent;
	GameObject _iconPet;
	UI2DSprite _iconSprite;
	#endregion

	#region MonoBehaviour
	void Start () {

		_iconPet = MonoSingleton<GameObjectUtil>.Instance.FindChildGameObject(this.gameObject, "RingBall");
		_iconSprite = _iconPet.GetComponent<UI2DSprite>();

		// Press scaling stays off until ScaleEnabled is called.
		gameObject.GetComponent<UIButtonScale>().enabled = false;

		SetUpGesture();
	}
	#endregion

	#region PublicAPI

	/// <summary>
	/// Adds a GestureDetector if none is present and registers this object as the widget's gesture
	/// listener.
	/// </summary>
	public void SetUpGesture () {
		if(this.GetComponent<GestureDetector>().IsNull())
		{
			this.gameObject.AddComponent<GestureDetector>();
		}

		this.GetComponent<UIWidget>().useDetectGesture = true; 
		this.GetComponent<UIWidget>().gestureListener = this; 	
	}


	// Event Gesture
	public void OnGestureDown (GameObject go) {
		Debug.Log("DOWN");
	}

	public void OnGestureShowPress (GameObject go) {
		Debug.Log("OnShowPress");
	}

	public bool OnGestureSingleTapUp (GameObject go) {
		Debug.Log("OnSingleTapUp");
		return true;
	}
	
	/// <summary>
	/// Places the guardian in the last unlocked slot when the current desk holds fewer guardians
	/// than that slot's index plus one. Example: with slots 0 to 2 unlocked the index is 2, so a
	/// desk holding 2 guardians takes it at index 2 and a desk holding 3 ignores the tap. With no
	/// unlocked slot the index stays 0.
	/// </summary>
	public bool OnGestureDoubleTap (GameObject go) {

		var gdSceneController = MonoInstance<GuardianSceneController>.Instance;
		var pet = this.GetComponent<PetThumbnailProproties>().petProperties;

		var currentSlotUnlock = 0;
		Main.GameManager.player.guardians.guardianSlots.ForEach (
			slot => {
				if (slot.isUnlock) {
					currentSlotUnlock = Main.GameManager.player.guardians.guardianSlots.IndexOf(slot);
				}
			}
		);
		Debug.Log ("CurrentUnlock Slot" + currentSlotUnlock);

		if (gdSceneController.guardianDeskController.GetCurrentDesk().Count < currentSlotUnlock + 1 ) {
			gdSceneController.HandleOnDropPetToDesk (pet, currentSlotUnlock);
		}

		return true;
	}
	
	public bool OnGestureScroll (GameObject go, Vector2 distance) {
		
		// Re-enables drag scrolling so a scroll gesture moves the grid.
		this.GetComponent<UIDragScrollView>().enabled = true;
		
		return true;
	}
	
	public void OnGestureLongPress (GameObject go) {
		
	}
	
	public bool OnGestureFling (GameObject go, Vector3 mouseDownPosition, Vector3 mouseUpPosition, Vector2 velocity) {
		
		return true;
	}
		
	public void ScaleEnabled() {

		gameObject.GetComponent<UIButtonScale>().enabled = true;
	}

	public void addDelegate () {

		UIEventListener.Get(this.gameObject).onClick += OnClickThumb;
		UIEventListener.Get(this.gameObject).onPress += OnPressHold;
		UIEventListener.Get(this.gameObject).onDrag += OnDragThumb;


	}
	
	public void removeDelegate () {
		UIEventListener.Get(this.gameObject).onClick -= OnClickThumb;
		UIEventListener.Get(this.gameObject).onPress -= OnPressHold;
		UIEventListener.Get(this.gameObject).onDrag -= OnDragThumb;
		
	}
	#endregion

	#region CallBacks
	/// <summary>
	/// Clicks are passed on even while _isLockEvent is set.
	/// </summary>
	void OnClickThumb (GameObject unit) {
		if(OnClick.IsNotNull()){
			OnClick(unit);	
		}
	}

	void OnPressHold (GameObject unit, bool state)
	{
		if(_isLockEvent) {
			return;
		}
		if(OnPress.IsNotNull())
		{
			OnPress(unit,state);
		}
	}

	void OnDragThumb (GameObject unit, Vector2 delt) {
		if(_isLockEvent) {
			return;
		}
		if(OnDrage.IsNotNull()){
			OnDrage(unit,delt);	
		}
	}
	#endregion
	#region Private
	/// <summary>
	/// Locks press and drag forwarding whenever the icon's alpha is anything other than exactly 1.
	/// </summary>
	void Update () {
		if(_iconSprite.alpha != 1)
		{
			_isLockEvent = true;
		}
		else{
			_isLockEvent = false;
		}
	}
	#endregion
}
