/*
 * Wraps an instance of the NPCPanel prefab, added under the object named "UI Root" and hidden at
 * first. Speak localizes a key and shows the text at once or types it out. A click while typing
 * completes the line, and a click after that raises OnSpeakDone.
 */
using UnityEngine;

public class NpcDialog {

	public delegate void ActionDone();
	public event ActionDone OnSpeakDone;

	GameObject _npc;
	bool _visible;
	/// <summary>
	/// Localized text of the current line, used to complete it when typing is cut short.
	/// </summary>
	string _localSpeak;

	public NpcDialog(){
		_npc = Resources.Load("Prefabs/NPCPanel") as GameObject;

		UIRoot uiRoot = GameObject.Find("UI Root").GetComponent<UIRoot>();
		// _npc first holds the loaded prefab, then the spawned instance that every later call
		// uses.
		_npc = GameObjectUtil.Instance.AddChild(uiRoot.gameObject, _npc);
		visible = false;

		_npc.GetComponent<NpcController>().OnClick += OnClickNext;
	}

	void OnClickNext(bool isAnimate){
		if(isAnimate){
			_npc.GetComponent<NpcController>().StopAnimate(_localSpeak);
		}else{
			if(OnSpeakDone != null){
				OnSpeakDone();
			}
		}
	}

	public void Emotion(TutorialEventLists.NPCEMotion emotion){
		_npc.GetComponent<NpcController>().Emotion(emotion);
	}

	public void Speak(string speak, bool animate = false){
		string localSpeak = Localization.Get(speak);
		_localSpeak = localSpeak;
		if(animate){
			SpeakAnimate(localSpeak);
		}else{
			SpeckNolmal(localSpeak);
		}
	}

	void SpeckNolmal(string speak){
		_npc.GetComponent<NpcController>().Speak(speak);
	}

	void SpeakAnimate(string speak){
		char[] speakTxt = new char[speak.Length];
		for (int i = 0; i < speak.Length; i++) {
			speakTxt[i] = speak[i];
		}
		_npc.GetComponent<NpcController>().StartAnimate(speakTxt);
	}

	public bool visible{
		get{
			return _visible;
		}
		set{
			_visible = value;
			_npc.SetActive(_visible);
		}
	}

}
