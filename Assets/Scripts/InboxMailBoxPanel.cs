/*
 * A popup that shows one mail in full. Init clears old content, activates the panel, fills the
 * text and binds the buttons. Delete hides the panel and asks the inbox manager to delete the
 * mail, while close only hides it.
 */
using UnityEngine;

public class InboxMailBoxPanel : MonoBehaviour
{
    public UILabel title;
    public UILabel time;
    public UILabel message;
    public UILabel sender;

    public GameObject deleteButton;
    public GameObject closeButton;

    private MailData mailData;
    public void Init(MailData mailData)
    {
        // Clearing first drops the previous mail's text and click handlers before the new ones are
        // set.
        Reset();
        gameObject.SetActive(true);
        this.mailData = mailData;
        title.text = mailData.title;
        // ToShortDateString uses the current culture's short date pattern, unlike the list row's
        // fixed pattern.
        time.text = mailData.sentDate.ToShortDateString();
        message.text = mailData.message;
        sender.text = $"From {mailData.sender}";

        UIEventListener.Get(deleteButton).onClick = (go) =>
        {
            gameObject.SetActive(false);
            MonoInstance<InboxManager>.Instance.DeleteMail(this.mailData);
        };
        UIEventListener.Get(closeButton).onClick = (go) =>
        {
            gameObject.SetActive(false);
        };
    }

    public void Reset()
    {
        mailData = null;
        title.text = string.Empty;
        time.text = string.Empty;
        message.text = string.Empty;
        sender.text = string.Empty;
        // Setting onClick to null removes the handlers; Reset leaves the panel's active state
        // unchanged.
        UIEventListener.Get(deleteButton).onClick = null;
        UIEventListener.Get(closeButton).onClick = null;
    }
}
