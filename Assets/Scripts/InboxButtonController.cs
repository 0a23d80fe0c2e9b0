/*
 * Shows the player's inbox count on a badge with the text capped at "99+". When the count is zero
 * or less it hides both the new-icon sprite and the label.
 */
using System;
using UnityEngine;
using Random = System.Random;

public class InboxButtonController : MonoBehaviour
{
    public UI2DSprite newIconSprite;
    public UILabel countLabel;

    public void UpdateCountLabel()
    {
        // The count is read from the player's notification data on each call, so the badge only
        // changes when this is called again.
        ShowCount(Main.GameManager.player.playerNotification.inboxCount);
    }

    private void ShowCount(int count)
    {
        if (count > 0)
        {
            newIconSprite.gameObject.SetActive(true);
            countLabel.gameObject.SetActive(true);

            var displayNumber = Mathf.Min(count, 99);
            // A count of 100 or more shows as "99+".
            var displayOverNum = count >= 100 ? 1 : 0;

            countLabel.text = $"{displayNumber}{(displayOverNum > 0 ? "+" : "")}";
        }
        else
        {
            HideCount();
        }
    }

    private void HideCount()
    {
        newIconSprite.gameObject.SetActive(false);
        countLabel.gameObject.SetActive(false);
    }
}
