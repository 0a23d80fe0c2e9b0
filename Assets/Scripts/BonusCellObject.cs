/*
 * Shows a bonus pad sprite for one cell type at a given position and gem scale, and switches its
 * selection marker on while a gem of the same type enters its trigger.
 */
using UnityEngine;

public class BonusCellObject : MonoBehaviour {

    private SpriteRenderer cellSprite;
    private BonusCell cell;
    public GameObject selection;
	// Use this for initialization
	void Start () {
        
	}

    void Update()
    {
    }

    public void Init(BonusCell cell,Vector3 position)
    {
        this.cell = cell;
        // The sprite is expected on the first child; RenderSprite uses this cached renderer, so
        // Init must run before it.
        cellSprite = gameObject.transform.GetChild(0).GetComponent<SpriteRenderer>();
        RenderSprite();
        transform.localPosition = position;
        transform.localScale = new Vector3(MonoInstance<GamePlayController>.Instance.gemSizeScale, MonoInstance<GamePlayController>.Instance.gemSizeScale, 1);
    }

    public void RenderSprite()
    {
        cellSprite.sprite = MonoInstance<SpriteSheetUtil>.Instance.GetSpriteByName(cell.cellType.ToString() + "_Bonus_Cell_Pad");
    }

        public void OnTriggerEnter(Collider other)
    {

        Debug.Log("OnTriggerEnter :: " + other.name);

        if (other.gameObject.IsNotNull())
        {
            // Colliders without a GemObject leave the selection as it was; a matching gem type
            // turns it on and any other type turns it off.
            var cell = other.gameObject.GetComponent<GemObject>();
            if (cell.IsNotNull())
            {
                if (this.cell.cellType == cell.gemType)
                {
                    this.selection.SetActive(true);
                }
                else
                {
                    this.selection.SetActive(false);
                }
            }
            
        }
    }
}
