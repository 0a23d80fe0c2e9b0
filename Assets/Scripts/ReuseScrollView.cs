/*
 * Init restarts a coroutine that binds each data entry to a pooled item. It creates items only
 * when the pool is short, and it clears and hides the surplus. Items are never destroyed, so the
 * pool only grows.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

// A scroll list whose thumbs are kept and given new data each time it is filled again; type 0 or 1 picks the thumb prefab.
public class ReuseScrollView : MonoBehaviour
{
	public UIGrid uiGrid;
	public GameObject itemPrefab;
	public GameObject secondItemPrefab;

	/// <summary>
	/// The pool, where index i holds the thumb for data entry i.
	/// </summary>
	private List<AbstractReuseScrollItem> items = new List<AbstractReuseScrollItem>();

	public void Init(List<AbstractThumbData> dataList, Action<AbstractReuseScrollItem> onItemInit = null, int type = 0, Action onComplete = null)
	{
		// Stopping the previous fill keeps two fills from writing to the pool at once.
		StopAllCoroutines();
		StartCoroutine(Fill(dataList, onItemInit, type, onComplete));
	}

	private IEnumerator Fill(List<AbstractThumbData> dataList, Action<AbstractReuseScrollItem> onItemInit, int type, Action onComplete)
	{
		for (int i = 0; i < dataList.Count; i++)
		{
			// The pool grows one item at a time, so i equals Count exactly when it is short. type
			// chooses the prefab only for new items, and reused items keep the prefab they were
			// made from.
			if (i == items.Count)
			{
				GameObject thumb = MonoSingleton<GameObjectUtil>.Instance.AddChild(uiGrid.gameObject, type == 0 ? itemPrefab : secondItemPrefab);
				items.Add(thumb.GetComponent<AbstractReuseScrollItem>());
			}
			AbstractReuseScrollItem item = items[i];
			item.gameObject.SetActive(true);
			item.SetData(dataList[i]);
			if (onItemInit != null)
			{
				onItemInit(item);
			}
		}
		// For example, with 7 pooled items and 4 entries, items 4 to 6 are cleared and hidden.
		for (int i = dataList.Count; i < items.Count; i++)
		{
			items[i].Clear();
			items[i].gameObject.SetActive(false);
		}
		uiGrid.enabled = true;
		uiGrid.Reposition();
		// onComplete runs one frame after the grid is repositioned.
		yield return null;
		if (onComplete != null)
		{
			onComplete();
		}
	}
}
