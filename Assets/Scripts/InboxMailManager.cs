/*
 * Fills the inbox grid with one mail thumbnail per mail, in list order, and marks the inbox empty
 * when there are none. It then resets the scroll view; OnClick switches to the mail tab.
 */
using UnityEngine;

public class InboxMailManager : MonoBehaviour
{
    public GameObject mailThumb;
    public CounterLabel mailCounter;

    public void OnClick()
    {
        var inboxInstance = MonoInstance<InboxManager>.Instance;
        inboxInstance.SwitchTab(InboxTab.Mail);
    }

    public void Init()
    {
        var inboxInstance = MonoInstance<InboxManager>.Instance;

        // An empty list only raises the empty flag, and the scroll view is still reset below.
        if (Singleton<InboxModelContainer>.Instance.TempInboxData.mails.Count < 1)
            inboxInstance.SetEmptyInBox(true);

        Singleton<InboxModelContainer>.Instance.TempInboxData.mails.ForEach((mail) =>
        {
            MonoSingleton<GameObjectUtil>.Instance.AddChild(inboxInstance.grid.gameObject, mailThumb)
                .GetComponent<InboxMailThumb>()
                .Init(mail);
        });

        inboxInstance.ResetScrollView(155f);
    }
}
