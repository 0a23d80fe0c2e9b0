/*
 * Drives the NPC panel: it sets the emotion sprite, writes speech text at the end of a frame, and
 * can type a line out one character per frame. Clicks on the next button or on the click area
 * raise OnClick with whether typing is still running.
 */
using UnityEngine;
using System.Collections;

public class NpcController : MonoBehaviour {

	public delegate void ActionClick(bool animating);

	public event ActionClick OnClick;

	public const float ANIM_SHOW_TIME = 0.2f;
	public const float ANIM_HIDE_TIME = 0.15f;

	public UI2DSprite npcSprite;
	public UILabel npcSpkLabel;
	public GameObject nextBtn;
	public GameObject areaClick;

	bool _isAnimate = false;

	// Use this for initialization
	void Start () {
		npcSpkLabel.text = string.Empty;
	
		UIEventListener.Get(nextBtn).onClick += onClickNextBtn;
		UIEventListener.Get(areaClick).onClick += onClickNextBtn;
	}

	public void Emotion(TutorialEventLists.NPCEMotion emt){
		// The sprite name is "cat_" plus the enum's integer value, e.g. 2 gives "cat_2".
		npcSprite.sprite2D = SpriteSheetUtil.Instance.GetSpriteByName("cat_" + ((int)emt));
	}

	public void Speak(string speak){
		StartCoroutine(SpeakDelay(speak));
	}

	IEnumerator SpeakDelay(string speak){
		yield return new WaitForEndOfFrame();
		npcSpkLabel.text = speak;
	}

	void onClickNextBtn(GameObject go){
		if(OnClick != null){
			OnClick(_isAnimate);
		}
	}

	public void StartAnimate(char[] chars){
		StartCoroutine(AnimateSpeakLabel(chars));
	}

	public void StopAnimate(string speak){
		// Stopping all coroutines also drops any queued SpeakDelay, so the full line is the last
		// text written.
		StopAllCoroutines();
		_isAnimate = false;
		Speak (speak);
	}

	IEnumerator AnimateSpeakLabel(char[] chars){
		int index = 0;
		string speakLine = string.Empty;
		_isAnimate = true;
		while(index < chars.Length)
		{
			// Each frame adds one character; "Hi" shows "H", then "Hi".
			speakLine += chars[index];
			Speak(speakLine);
			yield return new WaitForEndOfFrame();
			index ++;
		}
		yield return new WaitForEndOfFrame();
		_isAnimate = false;
		Speak(speakLine);
	}
}
