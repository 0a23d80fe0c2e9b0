/*
 * One row in the mail list shows the title, a marker for unread mail, the sent date and the
 * sender. The delete and read buttons pass the stored mail record to the inbox manager.
 */
using UnityEngine;

public class InboxMailThumb : MonoBehaviour
{
    public UILabel title;
    public UILabel time;
    public UILabel sender;
    public GameObject newIcon;

    public GameObject deleteButton;
    public GameObject readButton;

    private MailData mailData;

    public void Init(MailData mailData)
    {
        this.mailData = mailData;
        title.text = mailData.title;
        newIcon.SetActive(!mailData.isRead);
        // The date uses a fixed day/month/year pattern string.
        time.text = mailData.sentDate.ConvertToStringFormat("dd/MM/yyyy");
        sender.text = $"From : {mailData.sender}";

        // The handlers are assigned rather than added, so calling Init again replaces them.
        UIEventListener.Get(deleteButton).onClick = (go) =>
        {
            MonoInstance<InboxManager>.Instance.DeleteMail(this.mailData);
        };
        UIEventListener.Get(readButton).onClick = (go) =>
        {
            MonoInstance<InboxManager>.Instance.ReadMail(this.mailData);
        };
    }
}
