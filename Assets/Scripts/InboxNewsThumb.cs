/*
 * Inbox news row that shows a news title and an indented description. Its read button adds a
 * newsPrefab copy under the UI root, initialized with the stored news; each click adds another
 * copy.
 */
using UnityEngine;

public class InboxNewsThumb : MonoBehaviour
{
    public UILabel title;
    public UILabel description;
    public GameObject readButton;
    public GameObject newsPrefab;

    private News newsData;

    public void Init(News newsData)
    {
        this.newsData = newsData;

        title.text = newsData.title;
        description.text = "   " + newsData.description;

        UIEventListener.Get(readButton).onClick = (go) =>
        {
            NewsThumb clone = MonoSingleton<GameObjectUtil>.Instance.AddChild(MonoInstance<CameraUtil>.Instance.GetUIRoot(), newsPrefab).GetComponent<NewsThumb>();
            clone.Init(this.newsData);
        };
    }
}
