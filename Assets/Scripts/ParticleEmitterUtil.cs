using UnityEngine;

public class ParticleEmitterUtil : MonoInstance<ParticleEmitterUtil>
{
	// One particle effect at the position, under the NGUI root; it removes itself.
	public GameObject Emit(GameObject particlePrefab, Vector3 position)
	{
		GameObject particle = MonoSingleton<GameObjectUtil>.Instance.AddChild(MonoInstance<CameraUtil>.Instance.GetUIRoot(), particlePrefab);
		// Set after parenting, so the world position overrides the prefab's local offset.
		particle.transform.position = position;
		return particle;
	}
}
