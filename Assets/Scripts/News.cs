/// <summary>
/// A news entry for the news popup. newsType decides what the go button does, using popUpEvent for
/// popups and url for links.
/// </summary>
public class News
{
	public enum NewsType
	{
		EventNormal = 0,
		EventPopUp = 1,
		EventShop = 2,
		EventWorldMap = 3,
		EventUrl = 4
	}

	public enum WorlMapEvent
	{
	}

	public string title;
	public string description;
	public string imagePath;
	public string url;
	public NewsType newsType;
	public StatusBar.PurchasePanelType popUpEvent;
	public GameManager.Shop shopEvent;
	public WorlMapEvent worldmapEvent;
}
