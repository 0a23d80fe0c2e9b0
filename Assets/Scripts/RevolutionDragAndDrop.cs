/*
 * Moves a dragged copy of a fusion thumbnail with the pointer and, on release, tries to put its
 * item into the slot it was touching. Two coroutines run as a state machine started by name: Drag
 * follows the pointer until the mouse button is released, picks the target and switches to Drop.
 * Drop checks the target against the fusion manager's equipment, requirement and material slots,
 * sets the original thumbnail's stance from the result and destroys the copy.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class RevolutionDragAndDrop : MonoBehaviour
{
	public FusionThumb parent;
	public GameObject target;
	bool isFusionCondition;
	/// <summary>
	/// The last two distinct objects touched, written in turn as oneOTwo flips.
	/// </summary>
	GameObject col1,col2;
	Vector3 mouseposition;

	State state;

	bool oneOTwo;
	
	public void Init(FusionThumb thumb)
	{
		parent = thumb;
		state = State.Drag;
		ChangeState();
	}
	
	void ChangeState()
	{

		
		// The coroutine is started by the name of the current State value, so enum names must
		// match the coroutine method names.
		StartCoroutine(state.ToString());
	}
	IEnumerator Drag()
	{

		while(state == State.Drag)
		{
			// Each frame the copy moves to the pointer's position in the UI camera's world space.
			mouseposition = UICamera.mainCamera.ScreenToWorldPoint(Input.mousePosition);
			gameObject.transform.position = mouseposition;
			if(Input.GetMouseButtonUp(0))
			{
				GetTarget();
				state = State.Drop;
			}
			yield return null;
		}
		ChangeState();
	}
	
	IEnumerator Drop()
	{

		
		CheckCondition();
		// No placement sets the original back to available, a placement marks it used. State stays
		// Drop, so the loop runs until the destroyed object stops its coroutines.
		while(state == State.Drop)
		{

			if(!isFusionCondition)
			{
				parent.GetComponent<FusionDragDropThumb>().SetStance(true);
			}
			else
			{
				parent.GetComponent<FusionDragDropThumb>().SetStance(false);
			}

			Destroy(gameObject);
			yield return null;
		}
		ChangeState();
	}
	
	public void OnCollisionStay(Collision other)
	{
		// oneOTwo starts false, so the first new object goes to col2 and the next to col1:
		// touching A and then B leaves col2 = A and col1 = B.
		if(col1 != other.gameObject && col2 != other.gameObject)
		{
			if(oneOTwo)
			{
				col1 = other.gameObject;
				oneOTwo = false;
			}
			else
			{
				col2 = other.gameObject;
				oneOTwo = true;
			}
		}
	}
	
	/// <summary>
	/// col1 wins only when both distances are non-zero and col1 is nearer, e.g. 3 against 5. In
	/// every other case, including when col1 was never set and both distances stay 0, col2 is
	/// taken.
	/// </summary>
	void GetTarget()
	{
		float tarDist1 = 0;
		float tarDist2 = 0;
		if(col1.IsNotNull())
		tarDist1 = Vector3.Distance(transform.position,col1.transform.position);
		if(col1.IsNotNull())
		tarDist2 = Vector3.Distance(transform.position,col2.transform.position);
		if(tarDist1 < tarDist2 && tarDist1!=0 && tarDist2 != 0)
		{
			target = col1;
		}
		else
		{
			target = col2;
		}
	}
	
	/// <summary>
	/// With no target, isFusionCondition stays false and the thumbnail is freed again. Equipment
	/// dropped on selectedItem is always accepted outside the tutorial, but during a valid tutorial
	/// state only while no equipment is selected. The requirement slot needs the RequireSelected
	/// state and CheckRequireItem's approval. Material slots take only garbage items in the
	/// GarbageSelected state.
	/// </summary>
	public  void CheckCondition()
	{

		if (target.IsNull())
		{
			return;
		}

		var manage = MonoInstance<RevolutionInventoryController>.Instance.fusionTabController.fusionManage;

		if (target == manage.selectedItem && parent.item is EquipmentInventory)
		{
			if (!Main.TutorialManager.IsValidTutorialState())
			{
				manage.Init((EquipmentInventory)parent.item);
				isFusionCondition = true;
				return;
			}

			if (manage.selectedEquipment.IsNull())
			{
				manage.Init((EquipmentInventory)parent.item);
				isFusionCondition = true;
				return;
			}
		}
		else if (target == manage.requireItem && manage.yugoState == RevolutionFusionManager.YugoState.RequireSelected)
		{

			if (manage.CheckRequireItem(parent.item))
			{
				manage.SetRequireItemToPanel(parent.item);
				isFusionCondition = true;
			}
		}
		else if (target == manage.material1 || target == manage.material2 || target == manage.material3)
		{
			if (parent.item is GarbageInventory && manage.yugoState == RevolutionFusionManager.YugoState.GarbageSelected)
			{
				manage.AddMaterial((GarbageInventory)this.parent.item, target);
				isFusionCondition = true;
				return;
			}
		}
	}

	enum State
	{
		Drag,
		Drop
	}
}
