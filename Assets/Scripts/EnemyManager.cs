/*
 * A component that only exposes the shared EnemyModelContainer, captured when the component is
 * created.
 */
using UnityEngine;

public class EnemyManager : MonoBehaviour
{
	public EnemyModelContainer modelContainer = Singleton<EnemyModelContainer>.Instance;
}
