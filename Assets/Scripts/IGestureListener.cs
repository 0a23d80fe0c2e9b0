/*
 * The callbacks GestureDetector raises on a widget's listener, each given the touched GameObject;
 * GestureDetector ignores the bool results.
 */
using UnityEngine;

public interface IGestureListener
{
	void OnGestureDown(GameObject go);
	void OnGestureShowPress(GameObject go);
	bool OnGestureSingleTapUp(GameObject go);
	bool OnGestureDoubleTap(GameObject go);
	bool OnGestureScroll(GameObject go, Vector2 distance);
	void OnGestureLongPress(GameObject go);
	bool OnGestureFling(GameObject go, Vector3 mouseDownPosition, Vector3 mouseUpPosition, Vector2 velocity);
}
