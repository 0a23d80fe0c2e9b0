using System.Collections;
using UnityEngine;

// The scene's cameras: positions between the world and the NGUI root, the widgets' pivots, the camera's shake.
public class CameraUtil : MonoInstance<CameraUtil>
{
	/// <summary>
	/// The order matters: the pivot's index gives its column (index % 3) and its row (index / 3).
	/// </summary>
	public enum Pivot
	{
		TopLeft,
		Top,
		TopRight,
		Left,
		Center,
		Right,
		BottomLeft,
		Bottom,
		BottomRight
	}

	public enum WorldCorners
	{
		TopLeft,
		TopRight,
		BottomLeft,
		BottomRight
	}

	public const float WIGGLE_TIME = 0.3f;
	public const float WIGGLE_DISTANCE = 0.05f;
	public const float CRITICAL_WIGGLE_DISTANCE = 0.15f;

	private bool isWiggling;

	// Asks for the instance early.
	public void Ping()
	{
	}

	// The scene's NGUI root (one is made if the scene has none).
	public GameObject GetUIRoot()
	{
		return MonoInstance<UIRoot>.Instance.gameObject;
	}

	// The world position of the pivot on the object's widget (the object's position when it has no widget).
	public Vector3 GetPivotCenterOfObjectFromOtherPivot(GameObject obj, Pivot pivot)
	{
		UIWidget widget = obj.GetComponent<UIWidget>();
		if (widget == null)
		{
			return obj.transform.position;
		}
		Vector3[] corners = widget.localCorners;
		// NGUI's localCorners are bottom-left, top-left, top-right, bottom-right. For example,
		// Right (5) gives x at t = 1 (the right edge) and y at t = 0.5 (the middle).
		float x = Mathf.Lerp(corners[0].x, corners[2].x, (int)pivot % 3 * 0.5f);
		float y = Mathf.Lerp(corners[1].y, corners[0].y, (int)pivot / 3 * 0.5f);
		return obj.transform.TransformPoint(new Vector3(x, y, 0f));
	}

	// A point of the world seen by the camera (the main one by default), as a position under the NGUI root.
	public Vector3 ConvertWorldPointToNguiPoint(Vector3 worldPoint, Camera worldCamera = null)
	{
		Camera from = worldCamera != null ? worldCamera : Camera.main;
		Vector3 screenPoint = from.WorldToScreenPoint(worldPoint);
		Camera uiCamera = GetUIRoot().GetComponentInChildren<Camera>();
		// Without a UI camera under the root, the source camera maps the point back.
		Vector3 nguiWorld = (uiCamera != null ? uiCamera : from).ScreenToWorldPoint(screenPoint);
		Vector3 local = GetUIRoot().transform.InverseTransformPoint(nguiWorld);
		// Depth is dropped so the point lies in the UI plane.
		local.z = 0f;
		return local;
	}

	public Vector3 GetMainCameraCorners(WorldCorners corner)
	{
		float x = corner == WorldCorners.TopLeft || corner == WorldCorners.BottomLeft ? 0f : 1f;
		float y = corner == WorldCorners.BottomLeft || corner == WorldCorners.BottomRight ? 0f : 1f;
		return Camera.main.ViewportToWorldPoint(new Vector3(x, y, 0f));
	}

	public void WiggleCamera(bool isCritical)
	{
		// A shake already running blocks a new one, so two shakes never fight over the camera's
		// position.
		if (!isWiggling)
		{
			StartCoroutine(Wiggle(isCritical ? CRITICAL_WIGGLE_DISTANCE : WIGGLE_DISTANCE));
		}
	}

	private IEnumerator Wiggle(float distance)
	{
		isWiggling = true;
		Transform cameraTransform = Camera.main.transform;
		Vector3 origin = cameraTransform.localPosition;
		for (float time = 0f; time < WIGGLE_TIME; time += Time.deltaTime)
		{
			cameraTransform.localPosition = origin + (Vector3)(Random.insideUnitCircle * distance);
			yield return null;
		}
		// The position saved at the start is restored, so repeated shakes do not drift the camera.
		cameraTransform.localPosition = origin;
		isWiggling = false;
	}
}
