/*
 * Gives scene code access to the shared stage model container.
 */
using UnityEngine;

public class StageManager : MonoBehaviour
{
	/// <summary>
	/// Every StageManager refers to the same Singleton container.
	/// </summary>
	public StageModelContainer modelContainer = Singleton<StageModelContainer>.Instance;
}
