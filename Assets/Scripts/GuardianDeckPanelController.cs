/*
 * Builds one GuardianDeckWidget per player deck under the grid and lets the arrow buttons cycle
 * through them. Start creates the widgets and enables the UIGrid that lays them out. It then keeps
 * the current deck index in a local variable shared by both click handlers. Each click wraps the
 * index, slides the grid to that deck, rewrites the "n/total" label and stores the choice on the
 * player. The first slide waits 0.1 s after the grid is enabled, because TweenToTarget reads the
 * widget's local position.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GuardianDeckPanelController : MonoBehaviour {

	public GameObject deckPref;

	public GameObject grid;

	public GameObject leftArrow;

	public GameObject rightArrow;

	public UILabel deckNumberLabel;
	/// <summary>
	/// Widget objects in the same order as guardiansDeckList, so a list position doubles as the
	/// deck index passed to SetPlayerSelectedGuardianDeckByIndex.
	/// </summary>
	List<GameObject> deckList;
	// Use this for initialization
	void Start () {
		List<GuardiansDeck> list = Main.GameManager.player.guardians.guardiansDeckList;
		deckList = new List<GameObject>();
		list.ForEach(deck =>
		{
			GuardianDeckWidget deckObj = MonoSingleton<GameObjectUtil>.Instance.AddChild(grid,deckPref).GetComponent<GuardianDeckWidget>();
			deckObj.Init(deck);
			deckObj.name = "DECK " + deck.deckIndex; 
			deckList.Add(deckObj.gameObject);
		});

		grid.GetComponent<UIGrid>().enabled = true;

		int currentDeck = Main.GameManager.player.guardians.selectedGuardianDeck.deckIndex;

		// Shown one-based: with deck index 0 of 3 decks the label reads the localized prefix
		// followed by "1/3".
		deckNumberLabel.text = string.Format("{0}{1}/{2}",Localization.Get("guardian_party"),currentDeck+1,deckList.Count);

		UIEventListener.Get(rightArrow).onClick = gameObject =>
		{
			// Wraps forward: with 3 decks, index 2 goes back to 0.
			if(currentDeck < deckList.Count-1)
			{
				currentDeck ++;
			}
			else
			{
				currentDeck = 0;
			}
			TweenToTarget(deckList[currentDeck]);
			deckNumberLabel.text = string.Format("{0}{1}/{2}",Localization.Get("guardian_party"),currentDeck+1,deckList.Count);
			Main.GameManager.player.guardians.SetPlayerSelectedGuardianDeckByIndex(currentDeck);
		};

		UIEventListener.Get(leftArrow).onClick = gameObject =>
		{
			if(currentDeck > 0)
			{
				currentDeck --;
				TweenToTarget(deckList[currentDeck]);
			}
			else
			{
				// Wraps backward: from index 0 it jumps to the last deck, e.g. 2 of 3.
				currentDeck = deckList.Count-1;
			}

			TweenToTarget(deckList[currentDeck]);
			deckNumberLabel.text = string.Format("{0}{1}/{2}",Localization.Get("guardian_party"),currentDeck+1,deckList.Count);
			Main.GameManager.player.guardians.SetPlayerSelectedGuardianDeckByIndex(currentDeck);
		};		
		StartCoroutine(Wait(currentDeck));
	}
	IEnumerator Wait(int i)
	{
		yield return new WaitForSeconds(0.1f);
		TweenToTarget(deckList[i]);
	}
	public void TweenToTarget(GameObject target)
	{
		// Moves the grid to the negative of the target's local position, e.g. a widget at (600,0)
		// sends the grid to (-600,0), putting that widget at the grid parent's origin over 0.3 s.
		TweenPosition tween = TweenPosition.Begin(grid,0.3f,-target.transform.localPosition);
		tween.method = UITweener.Method.EaseOut;
	}	
}
