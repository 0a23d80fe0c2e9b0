/*
 * Controls the tutorial's hand and background: callers toggle each part, place the hand in world
 * or local space, pulse it with an NGUI scale tween and lift its panel to sorting order 10, and a
 * click on the hand reaches any OnClick subscribers.
 */
using UnityEngine;

// The tutorial's pointing hand over a dark background (the script of the pointer prefab).
public class TutorialPointer : MonoBehaviour {

	public delegate void ActionClick();
	public event ActionClick OnClick;

	const int SORTING_ORDER_TOP = 10;

	public GameObject hand;
	public GameObject background;
	public UIPanel panel;

	void Awake(){
		UIEventListener.Get(hand).onClick += OnClickHand;
	}

	void OnClickHand(GameObject go){
		if(OnClick != null){
			OnClick();
		}
	}

	public void SetActivePointer(bool isActive){
		hand.SetActive(isActive);
	}

	public void SetActiveBackground(bool isActive){
		background.SetActive(isActive);
	}

	public void SetPosition(Vector3 position, bool isLocalPosition = false){
		if(isLocalPosition){
			hand.transform.localPosition = position;
		}else{
			hand.transform.position = position;
		}
	}

	public void SetAnimation(bool showAnimation){
		// Showing pulses the hand between normal and 1.2 times its scale, 0.4 s each way; hiding
		// tweens it back to normal scale once.
		TweenScale tween = TweenScale.Begin(hand, 0.4f, showAnimation ? Vector3.one * 1.2f : Vector3.one);
		tween.style = showAnimation ? UITweener.Style.PingPong : UITweener.Style.Once;
	}

	public void SetLayerSorting(bool useLayerSorting){
		panel.sortingOrder = useLayerSorting ? SORTING_ORDER_TOP : 0;
	}

	public bool visible{
		get{
			return gameObject.activeSelf;
		}
		set{
			gameObject.SetActive(value);
		}
	}
}
