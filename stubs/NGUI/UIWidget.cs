// Stand-in for NGUI (UIRect, UIWidget, UILabel, UI2DSprite, UIPanel, UIRoot): widgets hold their text, sprite, colour, alpha and size; nothing is drawn.
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
	public abstract float alpha { get; set; }
}

public class UIWidget : UIRect
{
	public enum Pivot { TopLeft, Top, TopRight, Left, Center, Right, BottomLeft, Bottom, BottomRight }

	protected Color mColor = Color.white;
	public int mWidth = 100, mHeight = 100, mDepth;
	public Pivot pivot = Pivot.Center;
	// Project addition to NGUI: a gesture listener (IGestureListener) that the widget's GestureDetector reports to.
	public bool useDetectGesture;
	public object gestureListener;

	public Color color { get => mColor; set => mColor = value; }
	public override float alpha { get => mColor.a; set { var c = mColor; c.a = value; mColor = c; } }
	public int depth { get => mDepth; set => mDepth = value; }
	public int width { get => mWidth; set => mWidth = Mathf.Max(2, value); }
	public int height { get => mHeight; set => mHeight = Mathf.Max(2, value); }
	public Vector2 localSize => new Vector2(mWidth, mHeight);
	public Vector2 pivotOffset => new Vector2((int)pivot % 3 * 0.5f, 1f - (int)pivot / 3 * 0.5f);
	// Corners in the widget's local space: bottom-left, top-left, top-right, bottom-right.
	public Vector3[] localCorners
	{
		get
		{
			var po = pivotOffset;
			float x0 = -po.x * mWidth, y0 = -po.y * mHeight, x1 = x0 + mWidth, y1 = y0 + mHeight;
			return new[] { new Vector3(x0, y0), new Vector3(x0, y1), new Vector3(x1, y1), new Vector3(x1, y0) };
		}
	}
	public virtual void MakePixelPerfect() { }
	public Bounds CalculateBounds() => CalculateBounds(null);
	public Bounds CalculateBounds(Transform relativeParent)
	{
		var c = localCorners;
		var b = new Bounds(Point(c[0], relativeParent), Vector3.zero);
		for (int i = 1; i < 4; i++) b.Encapsulate(Point(c[i], relativeParent));
		return b;
	}
	Vector3 Point(Vector3 p, Transform relativeParent) => relativeParent == null ? p : relativeParent.InverseTransformPoint(transform.TransformPoint(p));
}

public class UILabel : UIWidget
{
	public enum Overflow { ShrinkContent, ClampContent, ResizeFreely, ResizeHeight }
	string mText = "";
	public int fontSize = 16;
	public Overflow overflowMethod = Overflow.ShrinkContent;
	public NGUIText.Alignment alignment = NGUIText.Alignment.Automatic;
	public string text { get => mText; set => mText = value ?? ""; }
}

public class UI2DSprite : UIWidget
{
	public Sprite sprite2D = new Sprite(); // the placeholder picture a scene's sprite holds
	public override void MakePixelPerfect()
	{
		if (sprite2D == null) return;
		width = Mathf.RoundToInt(sprite2D.rect.width);
		height = Mathf.RoundToInt(sprite2D.rect.height);
	}
}

public class UIPanel : UIRect
{
	float mAlpha = 1f;
	public int depth, sortingOrder;
	public Vector2 clipOffset;
	// Centre x, y and size z, w of the clipping rectangle, in the panel's local space.
	public Vector4 baseClipRegion = new Vector4(0f, 0f, 300f, 200f);
	public override float alpha { get => mAlpha; set => mAlpha = Mathf.Clamp01(value); }
	public Vector4 finalClipRegion => new Vector4(baseClipRegion.x + clipOffset.x, baseClipRegion.y + clipOffset.y, baseClipRegion.z, baseClipRegion.w);
	// x, y: the centre of the clipping rectangle.
	public void SetRect(float x, float y, float width, float height) => baseClipRegion = new Vector4(x, y, width, height);
}

public class UIRoot : MonoBehaviour
{
	public int manualHeight = 720, manualWidth = 1280;
}
