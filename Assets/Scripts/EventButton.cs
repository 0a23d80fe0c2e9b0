/*
 * Shows or hides a discount badge for a game event. Start looks up the event for the chosen
 * eventType, and SetLabel either reveals the sprite and a percent label or turns off the whole
 * object when no event is found.
 */
using LWF;
using UnityEngine;

public class EventButton : MonoBehaviour {
    
    public EventType eventType = EventType.GachaDiscount;
    public UILabel discountLabel = null;
    public UI2DSprite discountSprite = null;
    // Use this for initialization
    public void Start()
    {
        GameEvent eventReq = null;
        switch (eventType)
        {
            case EventType.GachaDiscount:
                eventReq = Singleton<EventContainer>.Instance.gameEventGachaDiscount;
                break;
        }
        SetLabel(eventReq);
    }
    public void SetLabel(GameEvent evn)
    {      
        if (evn.IsNotNull())
        {
            discountSprite.gameObject.SetActive(true);
            if (discountLabel.IsNotNull())
            {
                discountLabel.gameObject.SetActive(true);
                // A value of 0.2 shows as 20%.
                discountLabel.text = (evn.value * 100) + "%";
            }
        }
        else
        {
            gameObject.SetActive(false);
        }
    }
    public enum EventType
    {
        GachaDiscount,
    }
}
