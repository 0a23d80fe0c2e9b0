// Stand-in for NGUI (UIEventListener, UICamera, EventDelegate): input events reach objects when the host or a test calls
// UICamera.Notify (or the delegates directly); nothing is read from a screen.
using System.Collections.Generic;
using UnityEngine;

public class UIEventListener : MonoBehaviour
{
	public delegate void VoidDelegate(GameObject go);
	public delegate void BoolDelegate(GameObject go, bool state);
	public delegate void FloatDelegate(GameObject go, float delta);
	public delegate void VectorDelegate(GameObject go, Vector2 delta);
	public delegate void ObjectDelegate(GameObject go, GameObject obj);
	public delegate void KeyCodeDelegate(GameObject go, KeyCode key);

	public object parameter;
	public VoidDelegate onSubmit, onClick, onDoubleClick, onDragStart, onDragEnd, onDragOver, onDragOut;
	public BoolDelegate onHover, onPress, onSelect, onTooltip;
	public FloatDelegate onScroll;
	public VectorDelegate onDrag;
	public ObjectDelegate onDrop;
	public KeyCodeDelegate onKey;

	void OnSubmit() => onSubmit?.Invoke(gameObject);
	void OnClick() => onClick?.Invoke(gameObject);
	void OnDoubleClick() => onDoubleClick?.Invoke(gameObject);
	void OnHover(bool isOver) => onHover?.Invoke(gameObject, isOver);
	void OnPress(bool isPressed) => onPress?.Invoke(gameObject, isPressed);
	void OnSelect(bool selected) => onSelect?.Invoke(gameObject, selected);
	void OnScroll(float delta) => onScroll?.Invoke(gameObject, delta);
	void OnDragStart() => onDragStart?.Invoke(gameObject);
	void OnDrag(Vector2 delta) => onDrag?.Invoke(gameObject, delta);
	void OnDragOver() => onDragOver?.Invoke(gameObject);
	void OnDragOut() => onDragOut?.Invoke(gameObject);
	void OnDragEnd() => onDragEnd?.Invoke(gameObject);
	void OnDrop(GameObject go) => onDrop?.Invoke(gameObject, go);
	void OnKey(KeyCode key) => onKey?.Invoke(gameObject, key);
	void OnTooltip(bool show) => onTooltip?.Invoke(gameObject, show);

	public static UIEventListener Get(GameObject go) => go.GetComponent<UIEventListener>() ?? go.AddComponent<UIEventListener>();
}

public class UICamera : MonoBehaviour
{
	public class MouseOrTouch { public Vector2 pos, delta, totalDelta; public GameObject current, pressed, dragged; public bool dragStarted; }

	public static MouseOrTouch currentTouch;
	public static int currentTouchID = -1;
	public static GameObject hoveredObject, selectedObject;
	public static Camera mainCamera => Camera.main;

	// Sends an NGUI event (OnClick, OnPress, OnDrag ...) to the object's scripts, as a touch on it would;
	// a disabled UIButton takes no events.
	public static void Notify(GameObject go, string funcName, object obj = null)
	{
		if (go == null || !go.activeInHierarchy) return;
		var button = go.GetComponent<UIButton>();
		if (button != null && !button.isEnabled) return;
		// Notify sets hoveredObject and selectedObject here and refuses disabled buttons. In NGUI
		// these objects follow the camera's own hit tests, Notify only sends the message, and a
		// disabled button is not hit because its collider is off.
		if (funcName == "OnHover" && obj is bool over) hoveredObject = over ? go : null;
		if (funcName == "OnSelect" && obj is bool sel) selectedObject = sel ? go : null;
		go.SendMessage(funcName, obj, SendMessageOptions.DontRequireReceiver);
	}
}

public class EventDelegate
{
	public delegate void Callback();
	Callback mCallback;
	public bool oneShot;

	public EventDelegate() { }
	public EventDelegate(Callback call) { mCallback = call; }
	public bool isValid => mCallback != null;
	public bool Execute() { if (mCallback == null) return false; mCallback(); return true; }

	public static void Execute(List<EventDelegate> list)
	{
		if (list == null) return;
		foreach (var del in list.ToArray())
		{
			if (!list.Contains(del)) continue;
			del.Execute();
			if (del.oneShot) list.Remove(del);
		}
	}
	public static EventDelegate Set(List<EventDelegate> list, Callback callback) { list.Clear(); return Add(list, callback); }
	public static void Set(List<EventDelegate> list, EventDelegate del) { list.Clear(); list.Add(del); }
	/// <summary>
	/// A new delegate is added even when the same callback is already in the list, so it runs
	/// twice. NGUI's Add returns the existing delegate for a callback already present.
	/// </summary>
	public static EventDelegate Add(List<EventDelegate> list, Callback callback, bool oneShot = false)
	{
		var del = new EventDelegate(callback) { oneShot = oneShot };
		list.Add(del);
		return del;
	}
	public static void Add(List<EventDelegate> list, EventDelegate del, bool oneShot = false)
	{
		if (list.Contains(del)) return;
		del.oneShot = oneShot || del.oneShot;
		list.Add(del);
	}
	public static bool Remove(List<EventDelegate> list, Callback callback) => list.RemoveAll(d => d.mCallback == callback) > 0;
	public static bool Remove(List<EventDelegate> list, EventDelegate del) => list.Remove(del);
}
