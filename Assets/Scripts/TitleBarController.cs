/*
 * Forwards clicks on the child BackButton to OnClickAction subscribers and exposes the title text
 * and the bar's active state as properties. Start wires the button. The TitleLabel setter looks up
 * the TitleLabel child on every set, so it also works before Start. Both getters return the stored
 * value, not what the scene shows.
 */
using UnityEngine;

public class TitleBarController : MonoBehaviour
{
    public delegate void WachEvent(GameObject unit);
    public event WachEvent OnClickAction;

    private GameObject _backButton;
    public UILabel _titleLanel;

    private string _title;
    private bool _active;

    void Start()
    {
        this._backButton = MonoSingleton<GameObjectUtil>.Instance.FindChildGameObject(this.gameObject, "BackButton");
        UIEventListener.Get(this._backButton).onClick += onClickBackAction;
    }

    private void onClickBackAction( GameObject unit)
    {
        // Does nothing when no one has subscribed.
        if (this.OnClickAction.IsNotNull())
        {
            this.OnClickAction(unit);
        }
    }

    private void SetTitleBarLabel(string label)
    {

        this._titleLanel = MonoSingleton<GameObjectUtil>.Instance.FindChildGameObject(this.gameObject, "TitleLabel").GetComponent<UILabel>();
        this._titleLanel.text = label;
    }

    public string TitleLabel
    {
        get
        {
            return this._title;
        }
        set
        {
            this._title = value;
            this.SetTitleBarLabel(this._title);
        }
    }

    public bool TitleBarActive
    {
        get
        {
            return this._active;
        }

        set
        {
            this._active = value;
            this.gameObject.SetActive(this._active);
        }
    }
}
