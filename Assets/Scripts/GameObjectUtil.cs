/*
 * Helpers for NGUI object trees: finding a descendant by name, adding a prefab under a parent
 * through NGUITools, listing and destroying direct children, and turning every UIButton below a
 * parent on or off.
 */
using System.Collections;
using UnityEngine;

public class GameObjectUtil : MonoSingleton<GameObjectUtil>
{
	// The first descendant of parent with that name (depth first), or null.
	public GameObject FindChildGameObject(GameObject parent, string name)
	{
		// A direct child with the name wins over any deeper match; only then is each child's
		// subtree searched, in order.
		Transform direct = parent.transform.Find(name);
		if (direct != null)
		{
			return direct.gameObject;
		}
		foreach (Transform child in parent.transform)
		{
			GameObject found = FindChildGameObject(child.gameObject, name);
			if (found != null)
			{
				return found;
			}
		}
		return null;
	}

	public GameObject AddChild(GameObject parent, GameObject prefab)
	{
		return NGUITools.AddChild(parent, prefab);
	}

	public void DestroyAllChildren(GameObject parent)
	{
		// Iterates a snapshot list, because each child is detached inside the loop.
		foreach (GameObject child in GetChildren(parent))
		{
			// Detaching first removes the child from the parent at once, while Destroy only takes
			// effect later in the frame.
			child.transform.parent = null;
			Destroy(child);
		}
	}

	// The direct children's GameObjects.
	public ArrayList GetChildren(GameObject parent)
	{
		ArrayList children = new ArrayList();
		foreach (Transform child in parent.transform)
		{
			children.Add(child.gameObject);
		}
		return children;
	}

	// Enables or disables every button under parent.
	public void ActiveOrDisableButton(GameObject parent, bool isActive)
	{
		foreach (UIButton button in parent.GetComponentsInChildren<UIButton>(true))
		{
			button.isEnabled = isActive;
		}
	}
}
