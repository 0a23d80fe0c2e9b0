// Stand-in for NGUI layout and scrolling (UIGrid, UIScrollView, UIDragScrollView, UIDragDropItem, SpringPanel, UICenterOnChild):
// grids place their children in cells, scroll views move their content under the panel's clip rectangle; nothing is drawn.
using System.Collections.Generic;
using UnityEngine;

public class UIGrid : MonoBehaviour
{
	public enum Arrangement { Horizontal, Vertical, CellSnap }
	public enum Sorting { None, Alphabetic, Horizontal, Vertical, Custom }

	public Arrangement arrangement = Arrangement.Horizontal;
	public Sorting sorting = Sorting.None;
	public int maxPerLine;
	public float cellWidth = 200f, cellHeight = 200f;
	public bool hideInactive, repositionNow;
	public System.Action onReposition;

	public List<Transform> GetChildList()
	{
		var list = new List<Transform>();
		for (int i = 0; i < transform.childCount; i++)
		{
			var t = transform.GetChild(i);
			if (!hideInactive || t.gameObject.activeSelf) list.Add(t);
		}
		// Names are compared ordinally here, whereas NGUI uses string.Compare, which follows the
		// current culture. Custom sorting leaves the children in sibling order, while NGUI sorts
		// them with its custom hook.
		if (sorting == Sorting.Alphabetic) list.Sort((a, b) => string.CompareOrdinal(a.name, b.name));
		else if (sorting == Sorting.Horizontal) list.Sort((a, b) => a.localPosition.x.CompareTo(b.localPosition.x));
		else if (sorting == Sorting.Vertical) list.Sort((a, b) => b.localPosition.y.CompareTo(a.localPosition.y));
		return list;
	}
	public Transform GetChild(int index)
	{
		// A blank grid (an unwritten prefab's) carries the cells asked of it.
		for (var go = gameObject; go.blankDepth >= 0 && transform.childCount <= index;) GameObject.Blank("Cell" + transform.childCount, go.blankDepth, go.isPrefab).transform.SetParent(transform, false);
		// A grid that is not blank gives null past its last child, as NGUI does. Only a blank grid
		// creates the missing cells first.
		var list = GetChildList(); return index < list.Count ? list[index] : null;
	}

	void Start() => Reposition();
	void Update() { if (repositionNow) Reposition(); }

	// Lays the children out in rows (Horizontal) or columns (Vertical) of maxPerLine cells, the first at the origin.
	public virtual void Reposition()
	{
		repositionNow = false;
		int x = 0, y = 0;
		foreach (var t in GetChildList())
		{
			float z = t.localPosition.z;
			// CellSnap falls through to the column layout here. NGUI instead rounds each child's
			// own position to the nearest cell and keeps the order the children already have.
			t.localPosition = arrangement == Arrangement.Horizontal ? new Vector3(cellWidth * x, -cellHeight * y, z) : new Vector3(cellWidth * y, -cellHeight * x, z);
			if (++x >= maxPerLine && maxPerLine > 0) { x = 0; ++y; }
		}
		var drag = NGUITools.FindInParents<UIScrollView>(gameObject);
		if (drag != null) drag.UpdateScrollbars(true);
		onReposition?.Invoke();
	}
}

public class UIScrollView : MonoBehaviour
{
	public enum Movement { Horizontal, Vertical, Unrestricted, Custom }
	public enum DragEffect { None, Momentum, MomentumAndSpring }

	public Movement movement = Movement.Horizontal;
	public DragEffect dragEffect = DragEffect.MomentumAndSpring;
	public bool restrictWithinPanel = true, disableDragIfFits;
	public UIProgressBar horizontalScrollBar, verticalScrollBar;
	/// <summary>
	/// Nothing in this stub reads dragEffect or currentMomentum, or calls onDragStarted,
	/// onDragFinished or onStoppedMoving. NGUI drives them from press and drag input, which this
	/// scroll view does not take.
	/// </summary>
	public Vector3 currentMomentum = Vector3.zero;
	public System.Action onDragStarted, onDragFinished, onStoppedMoving;

	UIPanel mPanel;
	Bounds mBounds;
	bool mCalculatedBounds, mIgnoreCallbacks;

	public UIPanel panel => mPanel != null ? mPanel : (mPanel = GetComponent<UIPanel>());
	public bool canMoveHorizontally => movement == Movement.Horizontal || movement == Movement.Unrestricted;
	public bool canMoveVertically => movement == Movement.Vertical || movement == Movement.Unrestricted;

	// Bounds of the widgets under the scroll view, in its local space.
	public Bounds bounds
	{
		get
		{
			if (mCalculatedBounds) return mBounds;
			mCalculatedBounds = true;
			bool any = false;
			foreach (var w in GetComponentsInChildren<UIWidget>())
			{
				var b = w.CalculateBounds(transform);
				if (any) { mBounds.Encapsulate(b.min); mBounds.Encapsulate(b.max); } else { mBounds = b; any = true; }
			}
			if (!any) mBounds = new Bounds(Vector3.zero, Vector3.zero);
			return mBounds;
		}
	}
	public void InvalidateBounds() => mCalculatedBounds = false;

	void Start()
	{
		if (horizontalScrollBar != null) EventDelegate.Add(horizontalScrollBar.onChange, OnScrollBar);
		if (verticalScrollBar != null) EventDelegate.Add(verticalScrollBar.onChange, OnScrollBar);
	}

	void OnScrollBar()
	{
		if (mIgnoreCallbacks) return;
		mIgnoreCallbacks = true;
		SetDragAmount(horizontalScrollBar != null ? horizontalScrollBar.value : 0f, verticalScrollBar != null ? verticalScrollBar.value : 0f, false);
		mIgnoreCallbacks = false;
	}

	// Drag amount 0 shows the left/top end of the content, 1 the right/bottom end.
	public virtual void SetDragAmount(float x, float y, bool updateScrollbars)
	{
		var b = bounds;
		var clip = panel.finalClipRegion;
		float hx = clip.z * 0.5f, hy = clip.w * 0.5f;
		float left = b.min.x + hx, right = b.max.x - hx, bottom = b.min.y + hy, top = b.max.y - hy;
		var rel = Vector3.zero;
		if (canMoveHorizontally && right > left) rel.x = clip.x - Mathf.Lerp(left, right, x);
		if (canMoveVertically && top > bottom) rel.y = clip.y - Mathf.Lerp(top, bottom, y);
		MoveRelative(rel, false);
		if (updateScrollbars) UpdateScrollbars(false);
	}

	public virtual void ResetPosition()
	{
		InvalidateBounds();
		SetDragAmount(0f, 0f, false);
		SetDragAmount(0f, 0f, true);
	}

	public void UpdatePosition()
	{
		InvalidateBounds();
		RestrictWithinBounds(true);
		UpdateScrollbars(true);
	}

	public virtual void MoveRelative(Vector3 relative) => MoveRelative(relative, true);
	void MoveRelative(Vector3 relative, bool updateScrollbars)
	{
		transform.localPosition += relative;
		var co = panel.clipOffset;
		co.x -= relative.x;
		co.y -= relative.y;
		panel.clipOffset = co;
		if (updateScrollbars) UpdateScrollbars(false);
	}
	public void MoveAbsolute(Vector3 absolute) => MoveRelative(transform.InverseTransformPoint(absolute) - transform.InverseTransformPoint(Vector3.zero));

	// Moves the content back so that it covers the clip rectangle (or starts at its edge when smaller).
	public bool RestrictWithinBounds(bool instant)
	{
		var b = bounds;
		var clip = panel.finalClipRegion;
		float hx = clip.z * 0.5f, hy = clip.w * 0.5f;
		var rel = Vector3.zero;
		if (canMoveHorizontally) rel.x = Offset(clip.x - hx, clip.x + hx, b.min.x, b.max.x, true);
		if (canMoveVertically) rel.y = Offset(clip.y - hy, clip.y + hy, b.min.y, b.max.y, false);
		if (rel.sqrMagnitude < 0.0001f) return false;
		if (instant) MoveRelative(rel);
		else SpringPanel.Begin(panel.gameObject, transform.localPosition + rel, 13f);
		return true;
	}
	static float Offset(float viewMin, float viewMax, float min, float max, bool alignMin)
	{
		if (max - min < viewMax - viewMin) return alignMin ? viewMin - min : viewMax - max;
		if (min > viewMin) return viewMin - min;
		if (max < viewMax) return viewMax - max;
		return 0f;
	}

	public virtual void UpdateScrollbars(bool recalculateBounds)
	{
		if (recalculateBounds) InvalidateBounds();
		if (horizontalScrollBar == null && verticalScrollBar == null) return;
		var b = bounds;
		var clip = panel.finalClipRegion;
		mIgnoreCallbacks = true;
		if (horizontalScrollBar != null) horizontalScrollBar.value = Amount(clip.x - clip.z * 0.5f, b.min.x, b.size.x - clip.z);
		if (verticalScrollBar != null) verticalScrollBar.value = Amount(b.max.y, clip.y + clip.w * 0.5f, b.size.y - clip.w);
		mIgnoreCallbacks = false;
	}
	static float Amount(float a, float b, float range) => range > 0f ? Mathf.Clamp01((a - b) / range) : 0f;
}

public class UIDragScrollView : MonoBehaviour
{
	public UIScrollView scrollView;
	/// <summary>
	/// Only the scroll view is looked up. NGUI's component forwards press, drag and scroll events
	/// to it, while here dragging the object moves nothing.
	/// </summary>
	void Start() { if (scrollView == null) scrollView = NGUITools.FindInParents<UIScrollView>(gameObject); }
}

public class UIDragDropItem : MonoBehaviour
{
	public enum Restriction { None, Horizontal, Vertical, PressAndHold }
	public Restriction restriction = Restriction.None;
	public bool cloneOnDrag, interactable = true;
	public float pressAndHoldDelay = 1f;
}

public class SpringPanel : MonoBehaviour
{
	public delegate void OnFinished();
	public static SpringPanel current;
	public Vector3 target = Vector3.zero;
	public float strength = 10f;
	public OnFinished onFinished;
	UIPanel mPanel;

	// Eases the panel's content towards target (local position) frame by frame, then calls onFinished.
	void Update()
	{
		if (mPanel == null) mPanel = GetComponent<UIPanel>();
		var before = transform.localPosition;
		var after = Vector3.Lerp(before, target, 1f - Mathf.Exp(-strength * Time.deltaTime));
		bool done = (after - target).sqrMagnitude < 0.01f;
		if (done) after = target;
		transform.localPosition = after;
		var offset = after - before;
		if (mPanel != null) { var co = mPanel.clipOffset; co.x -= offset.x; co.y -= offset.y; mPanel.clipOffset = co; }
		var sv = GetComponent<UIScrollView>();
		if (sv != null) sv.UpdateScrollbars(false);
		if (!done) return;
		enabled = false;
		var prev = current;
		current = this;
		onFinished?.Invoke();
		current = prev;
	}

	public static SpringPanel Begin(GameObject go, Vector3 pos, float strength)
	{
		var sp = go.GetComponent<SpringPanel>() ?? go.AddComponent<SpringPanel>();
		sp.target = pos;
		sp.strength = strength;
		sp.onFinished = null;
		sp.enabled = true;
		return sp;
	}
}

public class UICenterOnChild : MonoBehaviour
{
	public float springStrength = 8f;
	public SpringPanel.OnFinished onFinished;
	public GameObject centeredObject { get; private set; }

	// Springs the scroll view so that the target sits at the centre of its panel.
	public void CenterOn(Transform target)
	{
		var panel = NGUITools.FindInParents<UIPanel>(gameObject);
		if (panel == null || target == null) return;
		var pt = panel.transform;
		var clip = panel.finalClipRegion;
		var offset = pt.InverseTransformPoint(target.position) - new Vector3(clip.x, clip.y, 0f);
		var sv = panel.GetComponent<UIScrollView>();
		if (sv != null) { if (!sv.canMoveHorizontally) offset.x = 0f; if (!sv.canMoveVertically) offset.y = 0f; }
		offset.z = 0f;
		centeredObject = target.gameObject;
		SpringPanel.Begin(panel.gameObject, pt.localPosition - offset, springStrength).onFinished = onFinished;
	}

	public void Recenter()
	{
		// The first child is always centred here. NGUI's Recenter picks the child nearest the
		// panel's centre.
		if (transform.childCount > 0) CenterOn(transform.GetChild(0));
	}
}
