/*
 * Routes clicks from the topic buttons to the hot topic manager. Start subscribes every button in
 * the array to one handler, and that handler picks the panel from the clicked button's GameObject
 * name.
 */
using UnityEngine;

public class HotTopicController : MonoBehaviour
{
    /// <summary>
    /// These are the buttons wired up in Start. Each one must carry one of the names matched in
    /// onClickTopicButton.
    /// </summary>
    public GameObject[] _listOfButton;
    // Use this for initialization
    void Start ()
    {
        for (int i = 0; i < _listOfButton.Length; i++) {
            GameObject  button = _listOfButton [i];
            UIEventListener.Get (button).onClick += onClickTopicButton;
        }
    }

    public void onClickTopicButton (GameObject unit)
    {
        // Matching uses exact GameObject names. A renamed button therefore stops opening its
        // panel, and an unknown name does nothing.
        switch (unit.name) {
        case "QuestToppic":
            MonoInstance<HotTopicManager>.Instance.ChangePanel (Topics.Quest);
            break;
        case "NewsToppic":
            MonoInstance<HotTopicManager>.Instance.ChangePanel (Topics.News);
            break;
        case "BossToppic":
            MonoInstance<HotTopicManager>.Instance.ChangePanel (Topics.Boss);
            break;
        case "SpecialToppic":
            MonoInstance<HotTopicManager>.Instance.ChangePanel (Topics.Special);
            break;
        case "PalPlus":
            break;
        }
    }
}
