/*
 * Gives scenes access to the shared inventory model container.
 */
using UnityEngine;

public class InventoryManager : MonoBehaviour
{
	public InventoryModelContainer modelContainer = Singleton<InventoryModelContainer>.Instance;
}
