// Stand-in for NGUI (UIButtonColor, UIButton, UIButtonScale): button state and click callbacks; colours are held, not drawn.
using System.Collections.Generic;
using UnityEngine;

public class UIButtonColor : MonoBehaviour
{
	public enum State { Normal, Hover, Pressed, Disabled }

	public GameObject tweenTarget;
	public Color hover = new Color(0.88f, 0.88f, 0.88f, 1f), pressed = new Color(0.72f, 0.72f, 0.72f, 1f), disabledColor = Color.grey;
	public float duration = 0.2f;
	protected Color mDefaultColor = Color.white;
	protected State mState = State.Normal;
	bool mInitDone;

	UIWidget Target() => (tweenTarget != null ? tweenTarget : gameObject).GetComponent<UIWidget>();
	// The normal colour is the widget's own colour until set.
	void Init() { if (mInitDone) return; mInitDone = true; var w = Target(); if (w != null) mDefaultColor = w.color; }
	public Color defaultColor { get { Init(); return mDefaultColor; } set { mInitDone = true; mDefaultColor = value; } }
	public State state { get => mState; set => SetState(value, false); }

	public virtual void SetState(State state, bool instant)
	{
		Init();
		mState = state;
		var widget = Target();
		if (widget == null) return;
		// The colour is set at once, and duration and instant are ignored. NGUI tweens the widget
		// to the state's colour over duration unless instant is set.
		widget.color = state == State.Hover ? hover : state == State.Pressed ? pressed : state == State.Disabled ? disabledColor : mDefaultColor;
	}

	protected virtual void OnHover(bool isOver) { if (isEnabled) SetState(isOver ? State.Hover : State.Normal, false); }
	protected virtual void OnPress(bool isPressed) { if (isEnabled) SetState(isPressed ? State.Pressed : State.Normal, false); }
	public virtual bool isEnabled { get => enabled; set => enabled = value; }
}

public class UIButton : UIButtonColor
{
	public static UIButton current;
	public List<EventDelegate> onClick = new List<EventDelegate>();
	public string normalSprite, hoverSprite, pressedSprite, disabledSprite;
	public Sprite normalSprite2D, hoverSprite2D, pressedSprite2D, disabledSprite2D;
	bool mEnabled = true;

	// Disabled buttons show the disabled state and take no clicks (UICamera.Notify skips them); as in NGUI, so does a button
	// whose colliders are all switched off.
	public override bool isEnabled
	{
		get => mEnabled && enabled && GetComponents<Collider>() is var colliders && (colliders.Length == 0 || System.Array.Exists(colliders, c => c.enabled));
		// Only a flag is stored here, and the colliders are left as they are. In NGUI, setting
		// isEnabled also switches the button's collider on or off, so touches stop reaching it.
		set { mEnabled = value; SetState(value ? State.Normal : State.Disabled, false); }
	}

	public override void SetState(State state, bool instant)
	{
		base.SetState(state, instant);
		var sprite = (tweenTarget != null ? tweenTarget : gameObject).GetComponent<UI2DSprite>();
		var s = state == State.Hover ? hoverSprite2D : state == State.Pressed ? pressedSprite2D : state == State.Disabled ? disabledSprite2D : null;
		// Only the UI2DSprite sprites are swapped. The sprite-name fields are never read here,
		// while NGUI also swaps the UISprite's sprite by these names.
		if (sprite != null && (s != null || normalSprite2D != null)) sprite.sprite2D = s ?? normalSprite2D;
	}

	protected virtual void OnClick()
	{
		if (current != null || !isEnabled) return;
		current = this;
		try { EventDelegate.Execute(onClick); } finally { current = null; }
	}
}

public class UIButtonScale : MonoBehaviour
{
	public Transform tweenTarget;
	public Vector3 hover = new Vector3(1.1f, 1.1f, 1.1f), pressed = new Vector3(1.05f, 1.05f, 1.05f);
	public float duration = 0.2f;
	Vector3 mScale;
	bool mStarted;

	void Start() { if (!mStarted) { mStarted = true; if (tweenTarget == null) tweenTarget = transform; mScale = tweenTarget.localScale; } }
	void OnDisable() { if (mStarted && tweenTarget != null) tweenTarget.localScale = mScale; }
	void OnPress(bool isPressed) { if (enabled) { Start(); TweenScale.Begin(tweenTarget.gameObject, duration, isPressed ? Vector3.Scale(mScale, pressed) : mScale); } }
	void OnHover(bool isOver) { if (enabled) { Start(); TweenScale.Begin(tweenTarget.gameObject, duration, isOver ? Vector3.Scale(mScale, hover) : mScale); } }
}
