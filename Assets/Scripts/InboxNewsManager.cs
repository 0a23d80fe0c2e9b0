/*
 * Fills the inbox grid with one InboxNewsThumb per entry in Main.NewsManager.news, shows the empty
 * board when there are none, and resets the scroll view to 185-unit rows.
 */
using UnityEngine;
using System.Collections.Generic;

public class InboxNewsManager : MonoBehaviour
{
    public GameObject newsThumb;

    /// <summary>
    /// Tab button handler; SwitchTab ignores it when News is already open.
    /// </summary>
    public void OnClick()
    {
        MonoInstance<InboxManager>.Instance.SwitchTab(InboxTab.News);
    }
    
    public void Init()
    {
        InboxManager inboxInstance = MonoInstance<InboxManager>.Instance;

        List<News> newsList = Main.NewsManager.news;
        if (newsList.Count < 1)
        {
            inboxInstance.SetEmptyInBox();
        }
        if(newsList.IsNotNull()) newsList.ForEach(news =>
        {
            MonoSingleton<GameObjectUtil>.Instance.AddChild(inboxInstance.grid.gameObject, newsThumb).GetComponent<InboxNewsThumb>().Init(news);
        });

        inboxInstance.ResetScrollView(185.0f);
    }
}
