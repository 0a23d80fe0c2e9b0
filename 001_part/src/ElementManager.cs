using UnityEngine;

public class ElementManager : MonoBehaviour
{
	public ElementModelContainer modelContainer = Singleton<ElementModelContainer>.Instance;
}
