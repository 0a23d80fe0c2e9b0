/*
 * Handles gestures on a thumbnail in the fusion tab. A tap shows the item caption when the
 * tutorial state is not valid, a double tap asks the fusion manager to fill a slot, a long press
 * starts dragging a copy, and a scroll gives control back to the scroll view. When stance is false
 * the thumbnail is dimmed and double tap and long press do nothing.
 */
using UnityEngine;
using System.Collections;

public class FusionDragDropThumb : MonoBehaviour, IGestureListener
{
	
	/// <summary>
	/// Both flags must be true for double tap or long press to act; SetStance changes stance and
	/// copies it into the item's fusionStatus.
	/// </summary>
	public bool stance = true;
	public bool colliderStance=true;


	/// <summary>
	/// Adds a GestureDetector when there is none and registers this component as the widget's
	/// gesture listener.
	/// </summary>
	void Start()
	{
		if (GetComponent<GestureDetector>().IsNull())
		{
			gameObject.AddComponent<GestureDetector>();
		}
		GetComponent<UIWidget>().useDetectGesture = true;
		GetComponent<UIWidget>().gestureListener = this;
	}

	public void OnGestureDown(GameObject go)
	{
	}

	public void OnGestureShowPress(GameObject go)
	{
	}

	public bool OnGestureSingleTapUp(GameObject go)
	{
		if (!Main.TutorialManager.IsValidTutorialState())
		{
			OnClickThumb();
		}
		return true;
	}

	public bool OnGestureDoubleTap(GameObject go)
	{
		// AutoFillSlot returning true means the item was placed, so the thumbnail is marked as
		// used.
		if (stance && colliderStance)
		if (MonoInstance<RevolutionInventoryController>.Instance.fusionTabController.fusionManage.AutoFillSlot(GetComponent<FusionThumb>().item))
		{
			SetStance(false);
		}

		return true;

	}

	public bool OnGestureScroll(GameObject go, Vector2 distance)
	{
		// A scroll turns dragging of the list back on and stops a pending Drag. It was started by
		// name, so it must also be stopped by name.
		MonoInstance<RevolutionInventoryController>.Instance.fusionTabController.dragBg.enabled = true;
		GetComponent<UIDragScrollView>().enabled = true;
		StopCoroutine("Drag");
		return true;
	}

	public void OnGestureLongPress(GameObject go)
	{
		if (stance && colliderStance)
		{
			StartCoroutine("Drag");
		}
	}

	public bool OnGestureFling(GameObject go, Vector3 mouseDownPosition, Vector3 mouseUpPosition, Vector2 velocity)
	{
		return true;
	}	
	
	void OnClickThumb()
	{
		if (gameObject.GetComponent<ShopItemCaption>().IsNull())
		{
			gameObject.AddComponent<ShopItemCaption>();
		}
		gameObject.GetComponent<ShopItemCaption>().Show(GetComponent<FusionThumb>().item);
	}

	/// <summary>
	/// Waiting one frame gives a scroll in that frame the chance to stop the drag before a copy is
	/// made.
	/// </summary>
	IEnumerator Drag()
	{
		yield return null;
		Dragging();
	}


	/// <summary>
	/// Builds the dragged copy under draggingHolder. The copy loses this component so it ignores
	/// gestures and gets a RevolutionDragAndDrop, a Rigidbody without gravity and a solid collider,
	/// which lets OnCollisionStay report slots it touches. The copy shows at full alpha and the
	/// original at 0.3.
	/// </summary>
	void Dragging()
	{
		GetComponent<UIDragScrollView>().enabled = false;
		

		MonoInstance<RevolutionInventoryController>.Instance.fusionTabController.dragBg.enabled = false;
		var go = GameObjectUtil.Instance.AddChild(MonoInstance<RevolutionInventoryController>.Instance.fusionTabController.draggingHolder, gameObject);
		Destroy(go.GetComponent<FusionDragDropThumb>());
		var tempThumb = GetComponent<FusionThumb>();
		go.AddComponent<RevolutionDragAndDrop>();
		go.AddComponent<Rigidbody>();
		go.GetComponent<Rigidbody>().useGravity = false;
		go.GetComponent<BoxCollider>().isTrigger = false;
		go.GetComponent<RevolutionDragAndDrop>().Init(tempThumb);
		go.GetComponent<FusionThumb>().SetBorderAlpha(1);
		tempThumb.SetBorderAlpha(0.3f);
	}

	public void SetStance(bool whatStance)
	{
		var cp = GetComponent<FusionThumb>();
		// Alpha is 1 when the item is free and 0.3 when it is in use.
		var setStance = whatStance ? 1 : 0.3f;
		cp.SetBorderAlpha(setStance);
		stance = whatStance;
		var item = cp.GetComponent<FusionThumb>().item;
		item.fusionStatus.stance = whatStance;
	}
}
