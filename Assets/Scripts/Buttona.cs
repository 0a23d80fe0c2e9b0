/*
 * Makes this object's UIWidget send its touch gestures to this component, which logs one line for
 * each kind of gesture. Start gets the detector in place, turns on gesture detection on the widget
 * and registers itself as the widget's listener.
 */
using UnityEngine;

public class Buttona : MonoBehaviour, IGestureListener 
{
	// Use this for initialization

	void Start () 
	{ 
		// A GestureDetector is added only when none is attached, so an existing one is reused.
		if(gameObject.GetComponent<GestureDetector>().IsNull())
			gameObject.AddComponent<GestureDetector>();

		// A UIWidget must already be on this object, since GetComponent is used here without a
		// check.
		GetComponent<UIWidget>().useDetectGesture = true;
		GetComponent<UIWidget>().gestureListener = this;
	}

	#region IGestureListener implementation

	public void OnGestureDown(UnityEngine.GameObject go) 
	{
		Debug.Log ("DOWN");
	}
	public void OnGestureShowPress(UnityEngine.GameObject go) 
	{
		Debug.Log ("PRESS");
	}
	
	public bool OnGestureSingleTapUp(UnityEngine.GameObject go) 
	{
		Debug.Log ("SingleTap");
		return true; 
	}
	public bool OnGestureDoubleTap(UnityEngine.GameObject go) 
	{
		Debug.Log ("DOUBLE TAP");
		return true; 
	}

	public bool OnGestureScroll(UnityEngine.GameObject go, Vector2 distance) 
	{
		Debug.Log ("SCROLL");
		return true; 
	}

	public void OnGestureLongPress(UnityEngine.GameObject go) 
	{
		Debug.Log ("LONG PRESS");
	}
	
	public bool OnGestureFling(UnityEngine.GameObject go,  Vector3 mouseDownPosition,  Vector3 mouseUpPosition, Vector2 velocity)
	{
		Debug.Log ("FLING");
		return true; 
	}
	#endregion
	
}
