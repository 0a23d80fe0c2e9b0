// A news opened from the inbox, in its own popup.
public class NewsThumb : NewsPopupController
{
	public void Init(News news)
	{
		// false: closing only hides the popup, with no next news and no time update.
		ShowNews(news, false);
	}
}
