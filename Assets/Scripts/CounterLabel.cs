/*
 * Shows a count on a label beside a sprite. Counts above 99 are capped with a "+" suffix, and a
 * count of zero or less hides the sprite.
 */
using System;
using UnityEngine;
using Random = System.Random;

public class CounterLabel : MonoBehaviour
{
    public UI2DSprite bulletSprite;
    public UILabel countLabel;

    public void UpdateCount(int count)
    {
        if (count > 0)
        {
            ShowCount(count);
        }
        else
        {
            HideCount();
        }
    }

    private void ShowCount(int count)
    {
        bulletSprite.gameObject.SetActive(true);
        // A count of 100 or more shows as "99+", while 99 shows as "99".
        var displayNumber = Mathf.Min(count, 99);
        var displayOverNum = count >= 100 ? 1 : 0;

        countLabel.text = $"{displayNumber}{(displayOverNum > 0 ? "+" : "")}";
    }

    private void HideCount()
    {
        // Only the sprite's object is deactivated here, and the label's text keeps its last value.
        bulletSprite.gameObject.SetActive(false);
    }
}
