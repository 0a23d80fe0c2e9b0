/*
 * Header thumb in the fusion view that draws an item through the inherited Draw and can add an EXP
 * label showing the formatted exp.
 */
using UnityEngine;

public class FusionHeaderThumb : AllItemThumb
{
    public void FusionInit(ItemInventory myItem, bool isStar, bool isBorder, bool isSetExp, string borderPath = "")
    {
        Draw(myItem, isStar, isBorder,borderPath);
        if (isSetExp)
        {
            SetExpLabel("EXP " + myItem.exp.ToCurrency());
        }
    }

    public void AlphaProgressBar(bool stance)
    {

    }
}
