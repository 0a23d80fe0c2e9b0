/*
 * Fills the inbox grid with one gift thumbnail per gift in the temporary inbox data and marks the
 * inbox empty when there are none. It then resets the scroll view; OnClick switches to the gift
 * tab.
 */
using UnityEngine;

public class InboxGiftManager : MonoBehaviour
{
    public GameObject giftThumb;
    public CounterLabel giftCounter;

    public void OnClick()
    {
        MonoInstance<InboxManager>.Instance.SwitchTab(InboxTab.Gift);
    }

    public void Init()
    {
        var inboxInstance = MonoInstance<InboxManager>.Instance;

        // An empty list only raises the empty flag; the loop and the scroll reset below still run.
        if (Singleton<InboxModelContainer>.Instance.TempInboxData.gifts.Count < 1)
            inboxInstance.SetEmptyInBox(true);

        foreach (var gift in Singleton<InboxModelContainer>.Instance.TempInboxData.gifts)
        {
            MonoSingleton<GameObjectUtil>.Instance.AddChild(inboxInstance.grid.gameObject, giftThumb)
                .GetComponent<InboxGiftThumb>()
                .Init(gift);
        }
        // Gift rows pass 220 here, while the mail list passes 155.
        inboxInstance.ResetScrollView(220f);
    }
}
