/*
 * Forwards NGUI clicks on its own GameObject to the OnClicked event; Start registers the listener,
 * and clicks are dropped when nothing has subscribed.
 */
using UnityEngine;

public class GuardianButton : MonoBehaviour {
	public bool active = false;
	public int buttonIndex ;
	public bool tweening = false ;
	public string guardianName = string.Empty;
	public Guardians guardian = new Guardians ();

	public  delegate void OnClickAction(GameObject unit);
	
	public event OnClickAction OnClicked;
		
		
	void Start () {
		UIEventListener.Get(this.gameObject).onClick += this.onClickButtonGameObj;		
	}
	
		
	void onClickButtonGameObj(GameObject go) {	
		if ( OnClicked.IsNotNull() ){
			OnClicked(go);	
		}			
	}
}
