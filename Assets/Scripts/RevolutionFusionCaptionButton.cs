/*
 * Opens the item caption on click: the item is taken from this object's AllItemThumb, nothing
 * happens if it is null, and otherwise it is passed to this object's ShopItemCaption.
 */
using UnityEngine;

public class RevolutionFusionCaptionButton : MonoBehaviour
{
    void OnClick()
    {
        AllItemThumb thumbScript = GetComponent<AllItemThumb>();

        if (thumbScript.item.IsNull())
            return;

        ShopItemCaption detailController = GetComponent<ShopItemCaption>();
        detailController.Show(thumbScript.item);
    }
   
}
