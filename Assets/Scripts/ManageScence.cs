/*
 * Scrolls a layered background to the left while the player runs. The foreground, foreground-top,
 * ground and middle layers each have a container with two pieces, First and End, placed side by
 * side. Nearer layers move faster. When a container passes its stored threshold x, the leftmost
 * piece is moved to the right of the other and the two references swap, so each layer repeats
 * without end. SetScence loads the sprites and caches the renderers. It then scales every piece to
 * the camera width and computes the first thresholds, so it must run before the renderers and
 * thresholds are used. A ground wrap also stops the player's run and can end the loading mask.
 */
using UnityEngine;

public class ManageScence : MonoBehaviour
{

	/// <summary>
	/// Speeds are in world units per second and are multiplied by Time.deltaTime. The order
	/// foreground 2.5, ground 2.0, middle 0.8 gives the depth effect.
	/// </summary>
	public const float FOREGROUND_SPEED = 2.5f;
	public const float GROUND_BASE_SPEED = 2.0f;
	public const float GROUND_SPEED_TOLERANCE = 1.0f;
	public const float MIDDLE_SPEED = 0.8f;
	public const float FAR_SPEED = 0.5f;
	public const float SKY_SPEED = 0.2f;
	private const float CAMERA_GAP = 0.5f;

	#region MAIN_VARIABLE
	/// <summary>
	/// Current ground speed; Start sets it to GROUND_BASE_SPEED, and Update resets it once the
	/// player reaches its target position.
	/// </summary>
	public float groundSpeed;

	/// <summary>
	/// Threshold x for each container: its x minus the width of its End piece. When the container's
	/// x drops to this, the leading piece has scrolled fully past, and the pieces are swapped.
	/// </summary>
	public Vector3 foreGroundFirstPosition;
	public Vector3 foreGroundTopFirstPosition;
	public Vector3 groundFirstPosition;
	public Vector3 middleFirstPosition;
	public Vector3 farFirstPosition;
	public Vector3 skyFirstPosition;

	public GameObject parentContrainer;
	public GameObject foregroundContrainer;
	public GameObject foregroundFirst;
	public GameObject foregroundEnd;

	public GameObject foregroundTopContrainer;
	public GameObject foregroundTopFirst;
	public GameObject foregroundTopEnd;

	public GameObject groundContrainer;
	public GameObject groundFirst;
	public GameObject groundEnd;

	public GameObject middleContrainer;
	public GameObject middleFirst;
	public GameObject middleEnd;

	/// <summary>
	/// Cached by SetScence; SetAndPositionSize divides by their bounds, so SetScence must run
	/// first.
	/// </summary>
	private SpriteRenderer foregroundFirstRenderer;
	private SpriteRenderer foregroundEndRenderer;

	private SpriteRenderer foregroundTopFirstRenderer;
	private SpriteRenderer foregroundTopEndRenderer;

	private SpriteRenderer skyFirstRenderer;
	private SpriteRenderer skyEndRenderer;

	private SpriteRenderer groundFirstRenderer;
	private SpriteRenderer groundEndRenderer;

	private SpriteRenderer middleFirstRenderer;
	private SpriteRenderer middleEndRenderer;

	private SpriteRenderer farFirstRenderer;
	private SpriteRenderer farEndRenderer;

	public Camera playCamera;
	#endregion

	private void Awake()
	{
		CameraUtil.Instance.Ping();
	}

	void Start()
	{
		groundSpeed = GROUND_BASE_SPEED;
		// Taken from the scene hierarchy. SetAndPositionSize later writes its local y.
		parentContrainer = foregroundContrainer.transform.parent.gameObject;
	}

	void Update()
	{
		#region MAP_MOVE
		// The layers move only while the player runs, but the wrap checks below run every frame.
		if (GamePlayController.Instance.isPlayerRun)
		{
			// Example at 60 frames per second: 2.5 × 0.0167 ≈ 0.042 units moved per frame.
			foregroundContrainer.transform.position -= new Vector3(FOREGROUND_SPEED * Time.deltaTime, 0, 0);
			foregroundTopContrainer.transform.position -= new Vector3(FOREGROUND_SPEED * Time.deltaTime, 0, 0);
			groundContrainer.transform.position -= new Vector3(groundSpeed * Time.deltaTime, 0, 0);
			middleContrainer.transform.position -= new Vector3(MIDDLE_SPEED * Time.deltaTime, 0, 0);

			// Unity's Vector3 == compares with a small tolerance. Ground speed returns to base
			// once the player's parent reaches goingToPosition.
			if (GamePlayController.Instance.playerCharacterObj.transform.parent.position == GamePlayController.Instance.playerCharacterObj.goingToPosition)
			{
				groundSpeed = GROUND_BASE_SPEED;
			}

			// Example: with groundFirstPosition.x of -20 and goingToPosition.x of 3, the run stops
			// when the ground container reaches -23 plus PLAYER_RUNNING_TOLERANCE or below. The
			// character and the guardians are both told to stop.
			if (groundContrainer.transform.position.x
					<= groundFirstPosition.x - (GamePlayController.Instance.playerCharacterObj.goingToPosition.x - PlayerCharacter.PLAYER_RUNNING_TOLERANCE))
			{
				GamePlayController.Instance.playerCharacterObj.SetRunTo(false);
				GamePlayController.Instance.manageGuardian.SetRunTo(false);
			}
		}

		if (foregroundContrainer.transform.position.x <= foreGroundFirstPosition.x)
		{
			// The next threshold is taken before the swap, from the End piece, which becomes the
			// leading piece after the swap. The layer wraps again after moving one more width of
			// that piece.
			foreGroundFirstPosition = foregroundContrainer.transform.position - new Vector3(foregroundEnd.GetComponent<Renderer>().bounds.size.x, 0, 0);
			SetForeground();
		}

		if (foregroundTopContrainer.transform.position.x <= foreGroundTopFirstPosition.x)
		{
			foreGroundTopFirstPosition = foregroundTopContrainer.transform.position - new Vector3(foregroundTopEnd.GetComponent<Renderer>().bounds.size.x, 0, 0);
			SetForegroundTop();
		}

		if (groundContrainer.transform.position.x <= groundFirstPosition.x)
		{
			groundFirstPosition = groundContrainer.transform.position - new Vector3(groundEnd.GetComponent<Renderer>().bounds.size.x, 0, 0);
			SetGround();

			// Only the first ground wrap while loading clears the flag and hides the mask panel;
			// later wraps skip this.
			if (GamePlayController.Instance.isGameLoading)
			{
				GamePlayController.Instance.isGameLoading = false;
				GamePlayController.Instance.manageUI.SetMaskPanel(false);
			}
		}

		if (middleContrainer.transform.position.x <= middleFirstPosition.x)
		{
			middleFirstPosition = middleContrainer.transform.position - new Vector3(middleEnd.GetComponent<Renderer>().bounds.size.x, 0, 0);
			SetMiddle();
		}
		#endregion
	}

	/// <summary>
	/// Assigns the S1 and S2 sprites to the First and End pieces of each layer and the sky sprite
	/// to the SkyBG child, then sizes and positions everything.
	/// </summary>
	public void SetScence()
	{
		#region SPRITE_RENDERER
		foregroundFirstRenderer = foregroundFirst.GetComponent<SpriteRenderer>();
		foregroundFirstRenderer.sprite = SpriteSheetUtil.Instance.GetSpriteBackGroundByName("BG_Front1_S1");
		foregroundEndRenderer = foregroundEnd.GetComponent<SpriteRenderer>();
		foregroundEndRenderer.sprite = SpriteSheetUtil.Instance.GetSpriteBackGroundByName("BG_Front1_S2");

		foregroundTopFirstRenderer = foregroundTopFirst.GetComponent<SpriteRenderer>();
		foregroundTopFirstRenderer.sprite = SpriteSheetUtil.Instance.GetSpriteBackGroundByName("BG_Front2_S1");
		foregroundTopEndRenderer = foregroundTopEnd.GetComponent<SpriteRenderer>();
		foregroundTopEndRenderer.sprite = SpriteSheetUtil.Instance.GetSpriteBackGroundByName("BG_Front2_S2");

		groundFirstRenderer = groundFirst.GetComponent<SpriteRenderer>();
		groundFirstRenderer.sprite = SpriteSheetUtil.Instance.GetSpriteBackGroundByName("BG_Ground_S1");
		groundEndRenderer = groundEnd.GetComponent<SpriteRenderer>();
		groundEndRenderer.sprite = SpriteSheetUtil.Instance.GetSpriteBackGroundByName("BG_Ground_S2");

		middleFirstRenderer = middleFirst.GetComponent<SpriteRenderer>();
		middleFirstRenderer.sprite = SpriteSheetUtil.Instance.GetSpriteBackGroundByName("BG_Middle_S1");
		middleEndRenderer = middleEnd.GetComponent<SpriteRenderer>();
		middleEndRenderer.sprite = SpriteSheetUtil.Instance.GetSpriteBackGroundByName("BG_Middle_S2");

		// The sky is found by child name and is not cached; SetAndPositionSize looks it up again.
		SpriteRenderer skyContrainerRenderer = GameObjectUtil.Instance.FindChildGameObject(gameObject, "SkyBG").GetComponent<SpriteRenderer>();
		skyContrainerRenderer.sprite = SpriteSheetUtil.Instance.GetSpriteBackGroundByName("BG_Sky");

		SetAndPositionSize();
		#endregion
	}

	public void SetAndPositionSize()
	{
		// The camera's top corners are taken in world space; the distance between them is the
		// visible width.
		Vector3 topLeft = CameraUtil.Instance.GetMainCameraCorners(CameraUtil.WorldCorners.TopLeft);
		Vector3 topRight = CameraUtil.Instance.GetMainCameraCorners(CameraUtil.WorldCorners.TopRight);

		SpriteRenderer skyContrainerRenderer = GameObjectUtil.Instance.FindChildGameObject(gameObject, "SkyBG").GetComponent<SpriteRenderer>();
		// Every container and the sky are moved to the left edge of the view, keeping their y and
		// z.
		skyContrainerRenderer.transform.position = new Vector3(topLeft.x, skyContrainerRenderer.transform.position.y, skyContrainerRenderer.transform.position.z);
		foregroundContrainer.transform.position = new Vector3(topLeft.x, foregroundContrainer.transform.position.y, foregroundContrainer.transform.position.z);
		foregroundTopContrainer.transform.position = new Vector3(topLeft.x, foregroundTopContrainer.transform.position.y, foregroundTopContrainer.transform.position.z);
		groundContrainer.transform.position = new Vector3(topLeft.x, groundContrainer.transform.position.y, groundContrainer.transform.position.z);
		middleContrainer.transform.position = new Vector3(topLeft.x, middleContrainer.transform.position.y, middleContrainer.transform.position.z);

		float distance = Vector3.Distance(topLeft, topRight);
		// Scale = half the view width / the renderer's world extents.x. Example: a piece at scale
		// 1 with extents.x 2.5 in a 10-unit-wide view gets scale 2, so it spans the full 10 units.
		float normalizeValue = (distance / 2) / foregroundFirstRenderer.bounds.extents.x;
		foregroundFirst.transform.localScale = new Vector3(normalizeValue, normalizeValue, 1);
		normalizeValue = (distance / 2) / foregroundEndRenderer.bounds.extents.x;
		foregroundEnd.transform.localScale = new Vector3(normalizeValue, normalizeValue, 1);

		normalizeValue = (distance / 2) / foregroundTopFirstRenderer.bounds.extents.x;
		foregroundTopFirst.transform.localScale = new Vector3(normalizeValue, normalizeValue, 1);
		normalizeValue = (distance / 2) / foregroundTopEndRenderer.bounds.extents.x;
		foregroundTopEnd.transform.localScale = new Vector3(normalizeValue, normalizeValue, 1);

		normalizeValue = (distance / 2) / groundFirstRenderer.bounds.extents.x;
		groundFirst.transform.localScale = new Vector3(normalizeValue, normalizeValue, 1);
		normalizeValue = (distance / 2) / groundEndRenderer.bounds.extents.x;
		groundEnd.transform.localScale = new Vector3(normalizeValue, normalizeValue, 1);

		normalizeValue = (distance / 2) / middleFirstRenderer.bounds.extents.x;
		middleFirst.transform.localScale = new Vector3(normalizeValue, normalizeValue, 1);
		normalizeValue = (distance / 2) / middleEndRenderer.bounds.extents.x;
		middleEnd.transform.localScale = new Vector3(normalizeValue, normalizeValue, 1);

		// The sky reuses the value computed for middleEnd and does not measure its own sprite.
		skyContrainerRenderer.transform.localScale = new Vector3(normalizeValue, normalizeValue, 1);

		float ratio = ScreenUtil.ratio;
		float yAxisScale = 0;

		// Exact float comparison against ScreenUtil.ratio. Any ratio not listed here leaves the
		// parent container's y unchanged.
		if (ratio == 1.33f)
		{
			yAxisScale = -2.5f;
		}
		else if (ratio == 1.77f)
		{
			yAxisScale = -2.0f;
		}
		else if (ratio == 1.5f)
		{
			yAxisScale = -2.0f;
		}
		else if (ratio == 1.6f)
		{
			yAxisScale = -2.2f;
		}
		else if (ratio == 1.7f)
		{
			yAxisScale = -1.8f;
		}
		else
		{
			yAxisScale = parentContrainer.transform.localPosition.y;
		}

		parentContrainer.transform.localPosition = new Vector3(parentContrainer.transform.localPosition.x, yAxisScale, parentContrainer.transform.localPosition.z);

		// The thresholds and the End placement use the renderer widths, so they are computed after
		// the scaling above.
		SetFirstPosition();
	}

	private void SetFirstPosition()
	{
		// Example: a container at x -8.9 with an End piece 17.8 wide gets a threshold of -26.7.
		foreGroundFirstPosition = foregroundContrainer.transform.position - new Vector3(foregroundEnd.GetComponent<Renderer>().bounds.size.x, 0, 0);
		foreGroundTopFirstPosition = foregroundTopContrainer.transform.position - new Vector3(foregroundTopEnd.GetComponent<Renderer>().bounds.size.x, 0, 0);
		groundFirstPosition = groundContrainer.transform.position - new Vector3(groundEnd.GetComponent<Renderer>().bounds.size.x, 0, 0);
		middleFirstPosition = middleContrainer.transform.position - new Vector3(middleEnd.GetComponent<Renderer>().bounds.size.x, 0, 0);

		SetMap();
	}

	private void SetMap()
	{
		// Each End piece is placed directly to the right of its First piece, keeping the End
		// piece's own y and z.
		foregroundEnd.transform.position = new Vector3(foregroundFirst.transform.position.x + foregroundFirst.GetComponent<Renderer>().bounds.size.x, foregroundEnd.transform.position.y, foregroundEnd.transform.position.z);
		foregroundTopEnd.transform.position = new Vector3(foregroundTopFirst.transform.position.x + foregroundTopFirst.GetComponent<Renderer>().bounds.size.x, foregroundTopEnd.transform.position.y, foregroundTopEnd.transform.position.z);
		groundEnd.transform.position = new Vector3(groundFirst.transform.position.x + groundFirst.GetComponent<Renderer>().bounds.size.x, groundEnd.transform.position.y, groundEnd.transform.position.z);
		middleEnd.transform.position = new Vector3(middleFirst.transform.position.x + middleFirst.GetComponent<Renderer>().bounds.size.x, middleEnd.transform.position.y, middleEnd.transform.position.z);
	}

	/// <summary>
	/// Leapfrog: First moves to End's x plus End's width, then the references swap so First again
	/// names the leftmost piece. Example: with First at 0, End at 10 and a width of 10, the old
	/// First moves to 20 and becomes End.
	/// </summary>
	private void SetForeground()
	{
		GameObject tmpFirst;
		tmpFirst = foregroundFirst.gameObject;
		foregroundFirst.transform.position = new Vector3(foregroundEnd.transform.position.x + foregroundEnd.GetComponent<Renderer>().bounds.size.x, foregroundFirst.transform.position.y, foregroundFirst.transform.position.z);
		foregroundFirst = foregroundEnd.gameObject;
		foregroundEnd = tmpFirst.gameObject;
	}

	private void SetForegroundTop()
	{
		GameObject tmpFirst;
		tmpFirst = foregroundTopFirst.gameObject;
		foregroundTopFirst.transform.position = new Vector3(foregroundTopEnd.transform.position.x + foregroundTopEnd.GetComponent<Renderer>().bounds.size.x, foregroundTopFirst.transform.position.y, foregroundTopFirst.transform.position.z);
		foregroundTopFirst = foregroundTopEnd.gameObject;
		foregroundTopEnd = tmpFirst.gameObject;
	}

	private void SetGround()
	{
		// Each ground wrap also calls PlayerStopRun(true) on the controller before the pieces
		// swap.
		GamePlayController.Instance.PlayerStopRun(true);
		GameObject tmpFirst;
		tmpFirst = groundFirst.gameObject;
		groundFirst.transform.position = new Vector3(groundEnd.transform.position.x + groundEnd.GetComponent<Renderer>().bounds.size.x, groundFirst.transform.position.y, groundFirst.transform.position.z);
		groundFirst = groundEnd.gameObject;
		groundEnd = tmpFirst.gameObject;
	}

	private void SetMiddle()
	{
		GameObject tmpFirst;
		tmpFirst = middleFirst.gameObject;
		middleFirst.transform.position = new Vector3(middleEnd.transform.position.x + middleEnd.GetComponent<Renderer>().bounds.size.x, middleFirst.transform.position.y, middleFirst.transform.position.z);
		middleFirst = middleEnd.gameObject;
		middleEnd = tmpFirst.gameObject;
	}
}
