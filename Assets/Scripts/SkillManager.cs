/*
 * Holds the shared SkillModelContainer singleton, read once when the component's fields
 * initialise.
 */
using UnityEngine;

public class SkillManager : MonoBehaviour 
{
	public SkillModelContainer modelContainer = Singleton<SkillModelContainer>.Instance;
}
