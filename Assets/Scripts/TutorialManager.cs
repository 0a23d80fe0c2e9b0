/*
 * Keeps the tutorial as a queue of sequences in TutorialModelContainer, plus a position in the
 * steps of the sequence at its head. The queue is rebuilt when the logged-in player changes. A
 * scene calls StartSequence with its callback. The current step plays only while its scene is up:
 * a Talk step speaks its NPC lines first, then the callback runs, and NextSequence moves on,
 * dropping each finished sequence from the queue. _stepCount rises on every move so callbacks and
 * pointer taps can tell whether the step changed under them.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using TutorialEventLists;

// Leads a new member through the tutorial sequences (TutorialSequenceType order), step by step, scene by scene, with the NPC and the pointer.
public class TutorialManager : MonoBehaviour {

	public delegate bool SequenceDone(string key, int currentSequence, SequenceType currentSequenceType);
	public delegate void ClickPointer();

	/// <summary>
	/// StartSequence replaces the handler, so only the scene that started last gets step callbacks.
	/// </summary>
	public event SequenceDone OnCurrentSequenceDone;
	public event ClickPointer OnClickPointer;

	/// <summary>
	/// Mirrors the index and kind of the step being played, for other code to read.
	/// </summary>
	public Sequencetemporarily sequenceStep = new Sequencetemporarily();
	/// <summary>
	/// PlayCurrent reads this to keep the pointer shown into the new step, then resets it. If the
	/// step callback sets it again, DoSequenceAction moves on without waiting for a tap.
	/// </summary>
	public bool isNpcWithPointer;

	/// <summary>
	/// The player the queue was built for; Load compares against it.
	/// </summary>
	Player _loadedPlayer;
	List<TutorialEvent> _events;
	int _sequenceIndex;
	/// <summary>
	/// True once the current step has played in its scene; until then NextSequence ignores calls.
	/// </summary>
	bool _isStarted;
	/// <summary>
	/// Set while the step waits for a pointer tap; only then does OnClickPointerHand move on.
	/// </summary>
	bool _isWaitingPointer;
	/// <summary>
	/// Counts step moves, so code can detect a NextSequence nested inside a callback.
	/// </summary>
	int _stepCount;
	Queue<string> _npcSpeak = new Queue<string>();
	NPCEvent _npcEvent;

	NpcDialog _npc;
	GameManager.Scene _npcScene;
	TutorialPointer _pointer;
	GameManager.Scene _pointerScene;
	Coroutine _movePointer;

	#region Sequences

	/// <summary>
	/// Reading this may rebuild the queue and reset the step position, so it is more than a plain
	/// getter.
	/// </summary>
	public Queue<Tutorial> tutorials {
		get {
			Load();
			return Singleton<TutorialModelContainer>.Instance.forceQueue;
		}
	}

	void Load() {
		Player player = Main.GameManager.player;
		// The queue is kept for the same Player object, or for the same member id once a queue
		// exists. A fresh Player object for the same member after a reload keeps the queue and the
		// position.
		if (player == _loadedPlayer || (player != null && _loadedPlayer != null && (int)player.memberID == (int)_loadedPlayer.memberID && Singleton<TutorialModelContainer>.Instance.forceQueue != null)) {
			return;
		}
		_loadedPlayer = player;
		Queue<Tutorial> queue = null;
		// A finished or missing player leaves the queue null, so CurrentEvent is null and the
		// tutorial does nothing.
		if (player != null && !player.isTutorialComplete) {
			queue = new Queue<Tutorial>();
			foreach (TutorialSequenceType sequenceType in EnumUtil.GetListOfEnum<TutorialSequenceType>()) {
				if (!IsSequenceComplete(player, sequenceType)) {
					queue.Enqueue(new Tutorial(sequenceType, TutorialType.Force));
				}
			}
		}
		Singleton<TutorialModelContainer>.Instance.SetForceQueue(queue);
		BeginSequence();
	}

	bool IsSequenceComplete(Player player, TutorialSequenceType sequenceType) {
		// These two count as done as soon as the character exists, whatever playerTutorials says.
		if (sequenceType == TutorialSequenceType.GamePlay || sequenceType == TutorialSequenceType.CreateCharacter) {
			return player.isCreatedCharacter;
		}
		return player.playerTutorials != null && player.playerTutorials.playerTutorialList.Exists(t => t.sequenceType == sequenceType && t.isComplete);
	}

	void BeginSequence() {
		Queue<Tutorial> queue = Singleton<TutorialModelContainer>.Instance.forceQueue;
		// The head of the queue is the current sequence; its steps are rebuilt from Sequences.
		_events = (queue != null && queue.Count > 0) ? Sequences.Get(queue.Peek().sequenceType) : null;
		_sequenceIndex = 0;
		_isStarted = false;
	}

	void SaveSequence() {
		Player player = Main.GameManager.player;
		TutorialSequenceType sequenceType = tutorials.Peek().sequenceType;
		if (player.playerTutorials != null) {
			// Only the in-memory player is marked, so a queue rebuilt later skips this sequence.
			player.playerTutorials.playerTutorialList.Find(t => t.sequenceType == sequenceType).isComplete = true;
		}
	}

	TutorialEvent CurrentEvent {
		get {
			Load();
			return (_events != null && _sequenceIndex < _events.Count) ? _events[_sequenceIndex] : null;
		}
	}

	/// <summary>
	/// The step after the current one, crossing into the first step of the next queued sequence;
	/// null after the last step of all.
	/// </summary>
	TutorialEvent FollowingEvent() {
		if (_sequenceIndex + 1 < _events.Count) {
			return _events[_sequenceIndex + 1];
		}
		Tutorial[] queued = tutorials.ToArray();
		// queued[0] is the current sequence, so the next one is at index 1.
		return queued.Length > 1 ? Sequences.Get(queued[1].sequenceType)[0] : null;
	}

	public bool IsValidTutorialState() {
		// True only while a step remains and the scene up is where the next step plays.
		return CurrentEvent != null && !Main.GameManager.player.isTutorialComplete && NextSequenceScene() == Main.GameManager.onScene;
	}

	public string GetCurrentTutorialSequenceKey() {
		TutorialEvent current = CurrentEvent;
		return current != null ? current.key : string.Empty;
	}

	// The scene of the step to play next: the current one until it has been played, then the one after it.
	public GameManager.Scene NextSequenceScene() {
		TutorialEvent current = CurrentEvent;
		if (current == null) {
			return GameManager.Scene.Home;
		}
		// Example: step A in Shop followed by step B in Home. Before A plays this gives Shop, and
		// after it Home, so scenes send the player on.
		if (!_isStarted) {
			return current.scene;
		}
		TutorialEvent following = FollowingEvent();
		return following != null ? following.scene : GameManager.Scene.Home;
	}

	/// <summary>
	/// Each scene calls this on entry with its callback. It plays the current step here, ends a
	/// played step whose follower belongs here, or sends the player to the right scene.
	/// </summary>
	public void StartSequence(SequenceDone onSequenceDone) {
		OnCurrentSequenceDone = onSequenceDone;
		TutorialEvent current = CurrentEvent;
		if (current == null || Main.GameManager.player.isTutorialComplete) {
			return;
		}
		GameManager.Scene onScene = Main.GameManager.onScene;
		if (!_isStarted && current.scene == onScene) {
			PlayCurrent();
		} else if (_isStarted && current.scene != onScene && NextSequenceScene() == onScene) {
			NextSequence();
		} else if (NextSequenceScene() != onScene) {
			// A forced tutorial: a scene off the way leads back to the scene of the next step.
			ChangeScene(NextSequenceScene());
		}
	}

	// Ends the step being played; a step not played yet (its scene is not up) cannot end.
	public void NextSequence() {
		// Also ignores calls when no step remains.
		if (CurrentEvent == null || !_isStarted) {
			return;
		}
		HideNpc();
		_isWaitingPointer = false;
		_sequenceIndex++;
		// Past the last step, the finished sequence leaves the queue and the next starts at index
		// 0. With none left, _events becomes null and the tutorial ends.
		if (_sequenceIndex >= _events.Count) {
			tutorials.Dequeue();
			BeginSequence();
		}
		_isStarted = false;
		// Raised before PlayCurrent, so callers further up the stack can see the step has moved.
		_stepCount++;
		// Plays the new step at once if its scene is up; otherwise it waits for StartSequence from
		// that scene.
		PlayCurrent();
	}

	// Plays the current step in its scene: the NPC talk if it has one, then its action (the scene's callback).
	void PlayCurrent() {
		TutorialEvent current = CurrentEvent;
		// A step for another scene stays unplayed, with _isStarted false.
		if (current == null || Main.GameManager.player.isTutorialComplete || current.scene != Main.GameManager.onScene) {
			return;
		}
		_isStarted = true;
		_isWaitingPointer = false;
		// The last step's pointer stays only when a scene asked for it through isNpcWithPointer.
		if (!isNpcWithPointer) {
			HidePointer();
		}
		isNpcWithPointer = false;
		sequenceStep.sequenceIndex = _sequenceIndex;
		sequenceStep.type = current.type;
		// A Save step marks its sequence complete as soon as it plays, and DoSequenceAction always
		// moves on from it.
		if (current.type == SequenceType.Save) {
			SaveSequence();
		}
		if (current.type == SequenceType.Talk) {
			// Sequences makes every Talk step as an NPCEvent.
			ShowNpc((NPCEvent)current);
		} else {
			DoSequenceAction();
		}
	}

	// The callback answers true to go on: at once, or on the pointer's click when it has shown the pointer; false when the game will call NextSequence.
	void DoSequenceAction() {
		TutorialEvent current = CurrentEvent;
		// The callback may call NextSequence itself; a changed _stepCount means this step is over
		// and must not be advanced twice.
		int step = _stepCount;
		// With no callback the step counts as done.
		bool isDefault = OnCurrentSequenceDone == null || OnCurrentSequenceDone(current.key, _sequenceIndex, current.type);
		if (step != _stepCount) {
			return;
		}
		// A pointer over the dark background waits for its tap; a drag's pointer only shows the way.
		if (current.type == SequenceType.Save || (isDefault && (isNpcWithPointer || !IsPointing() || !_pointer.background.activeSelf))) {
			NextSequence();
		} else if (isDefault) {
			// The next pointer tap ends the step through OnClickPointerHand.
			_isWaitingPointer = true;
		}
	}

	public void ChangeScene(GameManager.Scene scene) {
		ClearNpcAndPointer();
		ClearDelegate();
		// The battle is set up this way only while GamePlay is at the head of the queue.
		if (scene == GameManager.Scene.Game && tutorials != null && tutorials.Count > 0 && tutorials.Peek().sequenceType == TutorialSequenceType.GamePlay) {
			// The first battle is fought through the forest: its first stage's monsters, then its last stage's.
			List<StageGeneral> forest = Main.StageManager.modelContainer.GetRegion(RegionName.Forest).stageGeneralList;
			// Giving the clone a new list leaves the stored stage's enemies unchanged.
			StageGeneral stage = (StageGeneral)forest[0].Clone();
			// Example: with stages 0 to 9 the enemies are stage 0's followed by stage 9's. A
			// one-stage region lists stage 0's enemies twice.
			stage.enemyList = forest[0].enemyList.Concat(forest[forest.Count - 1].enemyList).ToList();
			// This battle gives no rewards.
			Main.GameManager.gameScence.SetGameSence(stage, new List<Reward>());
		}
		Main.GameManager.ChangeScene(scene);
	}

	public void ClearDelegate() {
		OnCurrentSequenceDone = null;
		OnClickPointer = null;
	}

	public void ClearNpcAndPointer() {
		HideNpc();
		HidePointer();
	}

	#endregion

	#region NPC

	NpcDialog Npc {
		get {
			// A scene change makes a new dialog instead of reusing the old one.
			if (_npc == null || _npcScene != Main.GameManager.onScene) {
				_npc = new NpcDialog();
				_npcScene = Main.GameManager.onScene;
				_npc.OnSpeakDone += OnNpcSpeakDone;
			}
			return _npc;
		}
	}

	void ShowNpc(NPCEvent npcEvent) {
		_npcEvent = npcEvent;
		// A copy, so speaking the lines does not empty the event's own list.
		_npcSpeak = new Queue<string>(npcEvent.npcSpeak);
		Npc.visible = true;
		Npc.Emotion(npcEvent.emotion);
		SpeakNext();
	}

	void SpeakNext() {
		if (_npcSpeak.Count > 0) {
			// Each line's OnSpeakDone speaks the next. After the last line the NPC hides and the
			// step's action runs.
			Npc.Speak(_npcSpeak.Dequeue(), _npcEvent.speakAnimation);
		} else {
			HideNpc();
			DoSequenceAction();
		}
	}

	void OnNpcSpeakDone() {
		// HideNpc clears _npcEvent, so a speak-done that arrives after the step moved on does
		// nothing.
		if (_npcEvent != null) {
			SpeakNext();
		}
	}

	void HideNpc() {
		_npcEvent = null;
		// Only a dialog from the scene still up is hidden.
		if (_npc != null && _npcScene == Main.GameManager.onScene) {
			_npc.visible = false;
		}
	}

	#endregion

	#region Pointer

	public TutorialPointer Pointer {
		get {
			// A new pointer is created under the UI root of each new scene.
			if (_pointer == null || _pointerScene != Main.GameManager.onScene) {
				GameObject prefab = Resources.Load("Prefabs/TutorialPointer") as GameObject;
				_pointer = MonoSingleton<GameObjectUtil>.Instance.AddChild(MonoInstance<CameraUtil>.Instance.GetUIRoot(), prefab).GetComponent<TutorialPointer>();
				_pointer.visible = false;
				_pointerScene = Main.GameManager.onScene;
				_pointer.OnClick += OnClickPointerHand;
			}
			return _pointer;
		}
	}

	void OnClickPointerHand() {
		// The scene's tap handler may move the step itself; a changed _stepCount stops a second
		// move.
		int step = _stepCount;
		if (OnClickPointer != null) {
			OnClickPointer();
		}
		TutorialEvent current = CurrentEvent;
		if (step == _stepCount && _isWaitingPointer && current != null) {
			NextSequence();
		}
	}

	public void ShowPointer(Events pointerEvent = Events.Click) {
		Pointer.visible = true;
		Pointer.SetActivePointer(true);
		// Only a click pointer shows the background, which DoSequenceAction treats as waiting for
		// a tap.
		Pointer.SetActiveBackground(pointerEvent == Events.Click);
	}

	public void SetPositionOfPointer(Vector3 position, bool isLocalPosition = false, PointerAction action = PointerAction.Hold, bool showAnimation = false, bool useLayerSorting = false) {
		// Stops any path animation so it does not overwrite the fixed position.
		StopMovePointer();
		ShowPointer(action == PointerAction.Drag ? Events.Drag : Events.Click);
		Pointer.SetPosition(position, isLocalPosition);
		Pointer.SetAnimation(showAnimation);
		Pointer.SetLayerSorting(useLayerSorting);
	}

	public void SetMovePositionOfPointer(List<Vector3> positions, PointerAction action, UITweener.Method method, float time, bool loop, bool showAnimation, bool useLayerSorting) {
		// The start point is taken as local and shown as a drag, whatever action is passed.
		SetPositionOfPointer(positions[0], true, PointerAction.Drag, showAnimation, useLayerSorting);
		_movePointer = StartCoroutine(MovePointer(positions, method, time, loop));
	}

	/// <summary>
	/// Moves the pointer along each pair of points, time seconds per leg. Any method other than
	/// Linear uses smoothstep easing: rate 0.25 becomes 0.25 × 0.25 × 2.5 = 0.15625, and 0.5 stays
	/// 0.5.
	/// </summary>
	IEnumerator MovePointer(List<Vector3> positions, UITweener.Method method, float time, bool loop) {
		do {
			for (int i = 1; i < positions.Count; i++) {
				for (float elapsed = 0f; elapsed < time; elapsed += Time.deltaTime) {
					float rate = elapsed / time;
					if (method != UITweener.Method.Linear) {
						rate = rate * rate * (3f - 2f * rate);
					}
					Pointer.SetPosition(Vector3.Lerp(positions[i - 1], positions[i], rate), true);
					yield return null;
				}
			}
			// Snaps to the last point, since the frame loop ends before rate reaches 1.
			Pointer.SetPosition(positions[positions.Count - 1], true);
			// Yields each pass, so a looping path of one point still gives up the frame.
			yield return null;
		} while (loop);
	}

	void StopMovePointer() {
		if (_movePointer != null) {
			StopCoroutine(_movePointer);
			_movePointer = null;
		}
	}

	public void SetActivePointerBackground(bool isActive) {
		Pointer.SetActiveBackground(isActive);
	}

	bool IsPointing() {
		// A pointer left from another scene counts as not pointing.
		return _pointer != null && _pointerScene == Main.GameManager.onScene && _pointer.visible && _pointer.hand.activeSelf;
	}

	void HidePointer() {
		StopMovePointer();
		if (_pointer != null && _pointerScene == Main.GameManager.onScene) {
			_pointer.visible = false;
		}
	}

	#endregion
}
