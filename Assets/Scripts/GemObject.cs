/*
 * A board gem that holds its grid cell (row, column) and a stored target position (x, y, z) kept
 * apart from its transform, and shows a sprite chosen from its type and state. Awake caches the
 * child objects and the sprite renderer that every later RenderSprite call needs. While a gem is
 * dragged, OnTriggerEnter swaps it with each touched gem by snapshotting both with Clone, trading
 * their cells and positions through SwapPosition, and writing both back into
 * GamePlayController.arrayGem. DestroySelf plays the combo number, effect and sound, and
 * DestroySelfObject removes the object.
 */
using UnityEngine;
using System;

public class GemObject : MonoBehaviour, ICloneable {
	public float timeFadeOut = .2f;
	/// <summary>
	/// Stored position used by the swap code and handed to OnMoveGemDown; SwapPosition exchanges
	/// it, not the transform.
	/// </summary>
	public float x;
	public float y;
	public float z;
	/// <summary>
	/// Cell indices into arrayGem; the swap code updates them together with the array.
	/// </summary>
	public int row;
	public int column;
	public bool isGemDragging;
	public GemType gemType;
	public enum GemState {
		Normal,
		Stone
	}
	/// <summary>
	/// Second half of the sprite name built in RenderSprite.
	/// </summary>
	public GemState state;

	[HideInInspector]
	public SpriteRenderer spriteRenderer;
	[HideInInspector]
	public GameObject gemPlay;
	[HideInInspector]
	public GameObject gemAnimation;
	[HideInInspector]
	public GameObject comboNode;
	[HideInInspector]
	public JalsatoGemDestroy jalsatoGemDestroy;
	[HideInInspector]
	public GameObject comboPrefab;

	#region Awake Method
	void Awake() {

		// RenderSprite depends on spriteRenderer from the GemPlay child set below, so type or
		// state changes only render once Awake has run.
		state = GemState.Normal;
		gemPlay = MonoSingleton<GameObjectUtil>.Instance.FindChildGameObject (gameObject, "GemPlay");
		gemAnimation = MonoSingleton<GameObjectUtil>.Instance.FindChildGameObject (gameObject, "GemAnimation");
		jalsatoGemDestroy = MonoSingleton<GameObjectUtil>.Instance.FindChildGameObject (gameObject, "GemJalsatoEffect").GetComponent<JalsatoGemDestroy> ();
		comboNode = MonoSingleton<GameObjectUtil>.Instance.FindChildGameObject (gameObject, "ComboNode");

		comboPrefab = Resources.Load ("Prefabs/Combo") as GameObject;
		spriteRenderer = gemPlay.GetComponent<SpriteRenderer> ();
		// Kept hidden until OrderToFront shows it.
		gemAnimation.SetActive(false);

	}

	public void SetGemType(GemType type){
		gemType = type;
		RenderSprite ();
	}

	public void SetState(GemState state){
		this.state = state;
		RenderSprite ();
	}

	public void CureGem(){
		state = GemState.Normal;
		RenderSprite ();
	}

	/// <summary>
	/// The transform goes to position, but the stored x and y come from go's local position and z
	/// is fixed at -0.5.
	/// </summary>
	public void CreateSelf(GameObject go, int row, int column, Vector3 position) {
		gemType = GetRandomGemObject ();
		transform.localPosition = position;
		transform.localScale = new Vector3 (MonoInstance<GamePlayController>.Instance.gemSizeScale, MonoInstance<GamePlayController>.Instance.gemSizeScale,1);
		x = go.transform.localPosition.x;
		y = go.transform.localPosition.y;
		z = -0.5f;
		this.row = row;
		this.column = column;
		RenderSprite ();
	}
	#endregion
	#region On Drag Gem

	#region GemObject Swapping
	/// <summary>
	/// Any contact with an object not tagged "Gem" ends the drag through OnMouseUp.
	/// </summary>
	public void OnTriggerEnter(Collider other){
		if(other.tag == "Gem"){
			if (isGemDragging && !other.GetComponent<Rigidbody>().isKinematic && MonoInstance<GamePlayController>.Instance.firstGemObject.IsNotNull ()) {

				OnSwapGemPlaySound ();
				GemObject firstGemObject = MonoInstance<GamePlayController>.Instance.firstGemObject;
				// Snapshot taken before any field changes, so its row and column still name the
				// dragged gem's old cell for the arrayGem update below.
				GemObject firstGemObjectClone = (GemObject)firstGemObject.Clone(); 
				GemObject collidedGemObject = other.GetComponent<GemObject> ();
				if (collidedGemObject.IsNotNull ()) {

					// In the tutorial the touched cell must equal the first entry of
					// tmpGemVectorList; a match consumes it, while a mismatch or empty list ends
					// the drag and returns before any swap.
					if (MonoInstance<GamePlayController>.Instance.isTutorial && MonoInstance<GamePlayController>.Instance.tutorialPlugin.isGemNotComplete) {
						if ( MonoInstance<GamePlayController>.Instance.tutorialPlugin.tmpGemVectorList.Count > 0 ) {
							GemVector gemVector = MonoInstance<GamePlayController>.Instance.tutorialPlugin.tmpGemVectorList [0];
							if ( gemVector.IsNotNull() && collidedGemObject.row == gemVector.row && collidedGemObject.column == gemVector.column ) {
								MonoInstance<GamePlayController>.Instance.tutorialPlugin.tmpGemVectorList.RemoveAt (0);
							} else {
								MonoInstance<GamePlayController>.Instance.OnMouseUp ();
								return;
							}
						} else {
							MonoInstance<GamePlayController>.Instance.OnMouseUp ();
							return;
						}
					}else if(!MonoInstance<GamePlayController>.Instance.isTutorial && MonoInstance<GamePlayController>.Instance.gemGameplayVectorList.Count > 0 ){
						GemVector gemVector = MonoInstance<GamePlayController>.Instance.gemGameplayVectorList [0];
						Debug.Log("gemVector ["+gemVector.row +","+ gemVector.column +"] :: collidedGemObject ["+ collidedGemObject.row +","+ collidedGemObject.column+"]") ;
						if ( gemVector.IsNotNull() && collidedGemObject.row == gemVector.row && collidedGemObject.column == gemVector.column ) {
							MonoInstance<GamePlayController>.Instance.gemGameplayVectorList.RemoveAt (0);
						} else {
							MonoInstance<GamePlayController>.Instance.DisableLine ();
						}
					}else{
						MonoInstance<GamePlayController>.Instance.DisableLine ();
					}

					// Needed because collidedGemObject's fields change on the next line before
					// firstGemObject reads them.
					GemObject collidedGemObjectClone = (GemObject)collidedGemObject.Clone(); 

					// Example: dragged at (2,3), touched at (2,4); touched takes (2,3), dragged
					// takes (2,4) from the clone, then arrayGem[2,4] is the dragged gem and
					// arrayGem[2,3] the touched one.
					collidedGemObject.SwapPosition(firstGemObject);
					firstGemObject.SwapPosition (collidedGemObjectClone);
					Vector3 realPosition = new Vector3(collidedGemObject.x,collidedGemObject.y,collidedGemObject.z);
					// Only the touched gem is passed to OnMoveGemDown.
					MonoInstance<GamePlayController>.Instance.OnMoveGemDown(collidedGemObject,realPosition);
					

					// Re array
					MonoInstance<GamePlayController>.Instance.arrayGem[collidedGemObjectClone.row,collidedGemObjectClone.column] = firstGemObject;
					MonoInstance<GamePlayController>.Instance.arrayGem[firstGemObjectClone.row,firstGemObjectClone.column] =  collidedGemObject;


				}
			}
		} else {
			MonoInstance<GamePlayController>.Instance.OnMouseUp ();
		}
	}
	bool IsDiagonalGem(GemObject first,GemObject second){
		// True when both row and column differ by exactly one, e.g. (2,3) and (3,4).
		return first.row-second.row !=0 && first.column-second.column != 0 && Mathf.Abs(first.row-second.row) < 2 && Mathf.Abs (first.column - second.column ) < 2;
	}
	/// <summary>
	/// Rotates three gems: first takes second's cell, second takes the third gem's, and the third
	/// takes first's.
	/// </summary>
	void SwapDiagonalGem(GemObject first,GemObject second){
		GemObject secondGemObjectClone = (GemObject)second.Clone(); 
		GemObject firstGemObjectClone = (GemObject)first.Clone(); 

		GemObject thirdGemObject = null ; 
		int row = firstGemObjectClone.row - secondGemObjectClone.row;
		int column = firstGemObjectClone.column - secondGemObjectClone.column;
		// The four branches cover the four sign combinations IsDiagonalGem allows; e.g. first
		// (2,3), second (3,2) gives row -1, column 1 and picks arrayGem[2,4].
		if (row == -1 && column == 1) {
			thirdGemObject = MonoInstance<GamePlayController>.Instance.arrayGem [firstGemObjectClone.row, firstGemObjectClone.column + 1];
		} else if (row == 1 && column == 1) {
			thirdGemObject = MonoInstance<GamePlayController>.Instance.arrayGem [firstGemObjectClone.row + 1, firstGemObjectClone.column ];
		} else if (row == -1 && column == -1) {
			thirdGemObject = MonoInstance<GamePlayController>.Instance.arrayGem [firstGemObjectClone.row - 1, firstGemObjectClone.column ];
		} else if (row == 1 && column == -1) {
			thirdGemObject = MonoInstance<GamePlayController>.Instance.arrayGem [firstGemObjectClone.row , firstGemObjectClone.column - 1 ];
		} 
		GemObject thirdGemObjectClone = (GemObject) thirdGemObject.Clone ();



		// All three clones are taken above, so each move reads values from before the rotation
		// began.
		first.SwapPosition (secondGemObjectClone);
		second.SwapPosition (thirdGemObjectClone);
		thirdGemObject.SwapPosition (firstGemObjectClone);

		Vector3 realPosition = new Vector3 ( thirdGemObject.x, thirdGemObject.y, thirdGemObject.z); 
		MonoInstance<GamePlayController>.Instance.OnMoveGemDown (thirdGemObject, realPosition);

		Vector3 realSecondPosition = new Vector3 ( second.x, second.y, second.z); 
		MonoInstance<GamePlayController>.Instance.OnMoveGemDown (second, realSecondPosition);

		// Array cells come from the snapshots, since each gem's own row and column are already
		// overwritten.
		MonoInstance<GamePlayController>.Instance.arrayGem [secondGemObjectClone.row, secondGemObjectClone.column] = thirdGemObject;
		MonoInstance<GamePlayController>.Instance.arrayGem [firstGemObjectClone.row,firstGemObjectClone.column] = second;
		MonoInstance<GamePlayController>.Instance.arrayGem [thirdGemObjectClone.row,thirdGemObjectClone.column] = first;

	}

	#endregion
	GemType GetRandomGemObject(){
		// Each pool entry is equally likely, so a type listed twice is drawn twice as often;
		// Random.Range with ints excludes the upper bound.
		int index = (int)MonoInstance<GamePlayController>.Instance.gemRandomPool [UnityEngine.Random.Range (0, MonoInstance<GamePlayController>.Instance.gemRandomPool.Count)];
		GemType gemType = (GemType)index;
		// In the DiamondMine region a drawn PotionGem becomes a DiamondGem.
		if (Main.GameManager.gameScence.stageChoose.regionName == RegionName.DiamondMine && gemType == GemType.PotionGem) {
			gemType = GemType.DiamondGem;
		}
		return gemType;
	}

	#endregion

	public Vector3 GetRealPosition(){
		return new Vector3 (x,y,z);
	}

	#region Destroy
	/// <summary>
	/// Hides the gem and plays effects but keeps the GameObject; DestroySelfObject removes it.
	/// </summary>
	public void DestroySelf(){

		// Instantiate Combo Numeric
		GameObject comboObject = MonoSingleton<GameObjectUtil>.Instance.AddChild (comboNode, comboPrefab);	
		ComboScript comboScript = comboObject.GetComponent<ComboScript> ();
		comboScript.SetDamageNumeric ((int)MonoInstance<GamePlayController>.Instance.combo , gemType );

		// Disable gem color
		gemPlay.SetActive (false);
		// Destroy animation
		jalsatoGemDestroy.Born();

		// Play Sound
		if (!MonoInstance<GamePlayController>.Instance.isGameLoading) {
			SoundManager.SfxName enumIndex ;
			// Combo values 0 to 3 pick the four destroy sounds; anything else reuses the fourth,
			// so combo 5 plays GemDestroy4.
			switch ( (int)MonoInstance<GamePlayController>.Instance.combo ) {
			case 0:
				enumIndex = SoundManager.SfxName.GemDestroy1;
				break;
			case 1:
				enumIndex = SoundManager.SfxName.GemDestroy2;
				break;
			case 2:
				enumIndex = SoundManager.SfxName.GemDestroy3;
				break;
			case 3:
				enumIndex = SoundManager.SfxName.GemDestroy4;
				break;
			default:
				enumIndex = SoundManager.SfxName.GemDestroy4;
				break;
			}
			Main.SoundManager.PlaySFXFromEnum (enumIndex , false);
		}

	}
	public void DestroySelfObject(){
		Destroy (gameObject);
	}
	#endregion

	/// <summary>
	/// Shallow field copy; the swap code uses it as a snapshot of position and cell.
	/// </summary>
	public object Clone()
	{
		return this.MemberwiseClone();
	}

	#region Spirte Rendering
	public void RenderSprite(){
		// Sprite name is type and state joined by an underscore, e.g. "PotionGem_Normal".
		spriteRenderer.sprite = MonoInstance<SpriteSheetUtil>.Instance.GetSpriteByName (gemType.ToString () + "_" + state.ToString ());
	}

	public void RemoveSprite(){
		spriteRenderer.sprite = null;
	}
	#endregion

	#region GemObject Order
	public void OrderToFront ()	{
		// Each call shifts both renderers by one, so only matched OrderToFront and OrderToBack
		// calls return the gem to its starting order.
		gemAnimation.GetComponent<Renderer>().sortingOrder = gemAnimation.GetComponent<Renderer>().sortingOrder + 1;
		gemPlay.GetComponent<Renderer>().sortingOrder = gemPlay.GetComponent<Renderer>().sortingOrder + 1;
		gemAnimation.SetActive(true);
	}
	public void OrderToBack ()	{
		gemAnimation.GetComponent<Renderer>().sortingOrder = gemAnimation.GetComponent<Renderer>().sortingOrder - 1;
		gemPlay.GetComponent<Renderer>().sortingOrder = gemPlay.GetComponent<Renderer>().sortingOrder - 1;
		gemAnimation.SetActive(false);
	}
	#endregion

	/// <summary>
	/// One-way copy of position and cell from targetGem; it does not change targetGem, so swapping
	/// two gems needs two calls and a clone of whichever is written first.
	/// </summary>
	public void SwapPosition(GemObject targetGem) {

		GemObject targetGemClone = (GemObject)targetGem.Clone ();

		x = targetGemClone.x;
		y = targetGemClone.y;
		z = targetGemClone.z;
		row = targetGemClone.row;
		column = targetGemClone.column;
	}


	public void OnSwapGemPlaySound(){
		// Sets the controller's swap flag along with the move sound.
		MonoInstance<GamePlayController>.Instance.isSwaped = true;
		Main.SoundManager.PlaySFXFromEnum (SoundManager.SfxName.MoveGem , false);

	}
}
