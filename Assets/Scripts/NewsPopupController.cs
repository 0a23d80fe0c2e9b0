using System.Collections.Generic;
using UnityEngine;

// The news popup: on entering home it shows the day's news one after the other, then brings the home scene forward; the inbox shows one news with it.
public class NewsPopupController : MonoBehaviour
{
	public GameObject popup;
	public UILabel titleLabel;
	public UILabel descriptionLabel;
	public GameObject closeButton;
	public GameObject goButton;

	private Queue<News> newsQueue = new Queue<News>();
	private News currentNews;
	private bool isHomePopup;

	/// <summary>
	/// Fills the queue only on the first home visit of the run, and only if news was not yet shown
	/// today. Otherwise the queue stays empty and the home scene comes forward at once.
	/// </summary>
	public void Init()
	{
		NewsManager newsManager = Main.NewsManager;
		newsManager.GetTime();
		if (!newsManager.isInGameShow && !newsManager.isShowToday)
		{
			newsQueue = new Queue<News>(newsManager.news);
		}
		// Set before showing, so coming back home in the same run never queues the news again.
		newsManager.isInGameShow = true;
		ShowNextNews();
	}

	private void ShowNextNews()
	{
		if (newsQueue.Count > 0)
		{
			ShowNews(newsQueue.Dequeue(), true);
			return;
		}
		// Also runs when the queue was never filled, so the time is stored on every home entry.
		Main.NewsManager.SetTime();
		StartCoroutine(MonoInstance<HomeSceneController>.Instance.CheckSetCharacterFront());
	}

	public void ShowNews(News news, bool isHomePopup)
	{
		currentNews = news;
		this.isHomePopup = isHomePopup;
		popup.SetActive(true);
		titleLabel.text = news.title;
		descriptionLabel.text = news.description;
		// Assigning onClick, not adding to it, replaces the last handler, so repeated ShowNews
		// calls never stack clicks.
		UIEventListener.Get(closeButton).onClick = OnClickClose;
		UIEventListener.Get(goButton).onClick = OnClickGo;
	}

	private void OnClickClose(GameObject button)
	{
		popup.SetActive(false);
		if (isHomePopup)
		{
			ShowNextNews();
		}
	}

	// Takes the player to what the news is about.
	private void OnClickGo(GameObject button)
	{
		switch (currentNews.newsType)
		{
		case News.NewsType.EventPopUp:
			MonoInstance<StatusBar>.Instance.OpenPanel(currentNews.popUpEvent);
			break;
		case News.NewsType.EventShop:
			Main.GameManager.ChangeScene(GameManager.Scene.Shop);
			break;
		case News.NewsType.EventWorldMap:
			Main.GameManager.ChangeScene(GameManager.Scene.World);
			break;
		case News.NewsType.EventUrl:
			Application.OpenURL(currentNews.url);
			break;
		}
		// Go always closes too; in the home flow that moves on to the next news.
		OnClickClose(button);
	}
}
