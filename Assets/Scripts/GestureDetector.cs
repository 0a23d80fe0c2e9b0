/*
 * Holds one press at a time in fields that OnPress resets on each touch down. While the press is
 * held and not dragged, Update raises show press after 0.1 s and long press after 0.6 s, each
 * once. Any drag marks the press so that OnClick raises no tap, and the release reports a fling.
 */
using UnityEngine;

// Turns the touch events NGUI sends to a widget into the gestures of its listener (UIWidget.gestureListener): down, show press, tap, double tap, scroll, long press, fling.
public class GestureDetector : MonoBehaviour
{
	public const float SHOW_PRESS_TIME = 0.1f;
	public const float LONG_PRESS_TIME = 0.6f;

	private bool isPressed;
	private bool isDragged;
	private bool isLongPressed;
	private bool isShowPressed;
	private float pressTime;
	private Vector3 mouseDownPosition;

	private IGestureListener Listener
	{
		// Looked up again on every event rather than cached.
		get { return GetComponent<UIWidget>().gestureListener as IGestureListener; }
	}

	private void OnPress(bool pressed)
	{
		if (pressed)
		{
			isPressed = true;
			isDragged = false;
			isLongPressed = false;
			isShowPressed = false;
			pressTime = Time.time;
			mouseDownPosition = Input.mousePosition;
			Listener.OnGestureDown(gameObject);
			return;
		}
		isPressed = false;
		if (isDragged)
		{
			// The duration is at least one frame, so a release in the same frame never divides by
			// zero; e.g. 200 px moved in 0.25 s gives a velocity of 800 px/s.
			float duration = Mathf.Max(Time.time - pressTime, Time.deltaTime);
			Vector3 mouseUpPosition = Input.mousePosition;
			Listener.OnGestureFling(gameObject, mouseDownPosition, mouseUpPosition, (mouseUpPosition - mouseDownPosition) / duration);
		}
	}

	private void OnClick()
	{
		if (!isDragged && !isLongPressed)
		{
			Listener.OnGestureSingleTapUp(gameObject);
		}
	}

	private void OnDoubleClick()
	{
		Listener.OnGestureDoubleTap(gameObject);
	}

	private void OnDrag(Vector2 delta)
	{
		isDragged = true;
		Listener.OnGestureScroll(gameObject, delta);
	}

	private void Update()
	{
		// The timers stop once a drag starts, so a drag never also becomes a long press.
		if (!isPressed || isDragged)
		{
			return;
		}
		float pressedTime = Time.time - pressTime;
		if (!isShowPressed && pressedTime >= SHOW_PRESS_TIME)
		{
			isShowPressed = true;
			Listener.OnGestureShowPress(gameObject);
		}
		if (!isLongPressed && pressedTime >= LONG_PRESS_TIME)
		{
			isLongPressed = true;
			Listener.OnGestureLongPress(gameObject);
		}
	}
}
