/*
 * Fills one garbage-item thumbnail with its name, sale price, exp and icon, plus a row of star
 * objects in which exactly the first star-count children are active.
 */
using UnityEngine;

public class MaterialGarbageThumb : MonoBehaviour
{
    public UIGrid starGrid;
    public UILabel expLb;
    public UILabel priceLb;
    public UILabel nameLabel;
    UI2DSprite _iconThumb;
    [HideInInspector]
    public GarbageInventory garbageInventory;
    private void Awake()
    {
        // The icon is the UI2DSprite on this same object, so ViewStatus relies on Awake having run
        // first.
        _iconThumb = this.gameObject.GetComponent<UI2DSprite>();
    }
    public bool visible
    {
        get
        {
            return this.gameObject.activeSelf;
        }
        set
        {
            this.gameObject.SetActive(value);
        }
    }
    public void ViewStatus(GarbageInventory garbage)
    {
        nameLabel.text = garbage.name;
        priceLb.text = "PRICE    " + garbage.sale;
        expLb.text = "EXP      " + garbage.exp;
        SetIconByCatagory( garbage.path);
        // Hides every star, then shows the first garbage.star of them, so star must not exceed the
        // grid's child count. A value of 3 shows children 0 to 2.
        for (int i = 0; i < starGrid.GetChildList().Count; i++)
        {
            starGrid.GetChild(i).transform.gameObject.SetActive(false);
        }
        for (int i = 0; i < garbage.star; i++)
        {
            starGrid.GetChild(i).transform.gameObject.SetActive(true);
        }
    }
    private void SetIconByCatagory(string path)
    {
        _iconThumb.sprite2D = MonoInstance<SpriteSheetUtil>.Instance.GetSpriteByName(path);
    }
}
