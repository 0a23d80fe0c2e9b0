/*
 * Tracks which of the desk triggers named Pet1, Pet2 and Pet3 the dragged ball overlaps, as
 * indices 0 to 2. After each enter or exit on one of them, it reports the most recently entered
 * slot still overlapped through OnCollition(true, index) and has the scene's
 * GuardianSceneController calculate for it. When no slot remains, it reports false with the slot
 * just left and clears that calculator. Colliders with other names are ignored.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ObjectDrag : MonoBehaviour {
	
	public delegate void Action(bool col,int collisionIndex);

    public delegate void ActionDragg(int collisionIndex);
    public event Action OnCollition;

    private int _colindex;
    private GameObject slotTrigger;

    private static Dictionary<string, int> _priorityOrder;
    private static Dictionary<string, int> _sortOrder;
    /// <summary>
    /// Overlapped slots in enter order; Remove drops the first match. Example: entering Pet1 then
    /// Pet2 gives [0,1] and reports 1; leaving Pet2 gives [0] and reports 0; leaving Pet1 gives []
    /// and reports false with 0.
    /// </summary>
    private List<int> _latestIndex = new List<int>();
    private void OnTriggerEnter(Collider colliderInfo)
    {
        if (colliderInfo.transform.name == "Pet1" ||  colliderInfo.transform.name == "Pet2" || colliderInfo.transform.name == "Pet3")
        {
            switch (colliderInfo.transform.name )
            {
                case "Pet1": _colindex = 0; break;
                case "Pet2": _colindex = 1; break;
                case "Pet3": _colindex = 2; break;
            }
            _latestIndex.Add(_colindex);
            Setdelegate(_colindex);
        }
    }
    private void OnTriggerExit(Collider colliderInfo)
    {
        if (colliderInfo.transform.name == "Pet1" || colliderInfo.transform.name == "Pet2" || colliderInfo.transform.name == "Pet3")
        {
            switch (colliderInfo.transform.name)
            {
                case "Pet1": _colindex = 0; break;
                case "Pet2": _colindex = 1; break;
                case "Pet3": _colindex = 2; break;
            }
            _latestIndex.Remove(_colindex);
            Setdelegate(_colindex);
        }
    }

    private void Setdelegate(int colliderIndex)
    {
        if (_latestIndex.Count != 0)
        {
			int tempvalue = _latestIndex.Count - 1 < 0 ? 0 : _latestIndex.Count - 1;
			Debug.Log("VALUE  " + tempvalue);
            if (OnCollition.IsNotNull()){
                OnCollition(true, _latestIndex[tempvalue]);
            }
            CallCalculator(_latestIndex[tempvalue]);
        }
        else
        { 
            if (OnCollition.IsNotNull()){
                OnCollition(false, colliderIndex);
            }
            ClearCalculator();
        }
    }

    private void CallCalculator(int index){
        // Looks up an object named "GuardiansController" on every call, so one must be active in
        // the scene whenever the ball touches a slot.
        GuardianSceneController cs3 = GameObject.Find("GuardiansController").GetComponent<GuardianSceneController>();
        cs3.DragGuadianToCalculate(index);
    }
    private void ClearCalculator(){
        GuardianSceneController cs3 = GameObject.Find("GuardiansController").GetComponent<GuardianSceneController>();
        cs3.ClearCalulator();
    }
}
