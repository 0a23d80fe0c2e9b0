using UnityEngine;

// The monster test scene: a hero and one test monster that attack each other.
public class TestSceneCtrl : MonoInstance<TestSceneCtrl>
{
	public PlayerCharacter playerCharacterObj;
	public TestMonsterCtrl enemyCharacterObj;

	/// <summary>
	/// Only the latest monster is kept; the hero goes back to idle.
	/// </summary>
	public void RegisterEnemie(TestMonsterCtrl enemy)
	{
		enemyCharacterObj = enemy;
		playerCharacterObj.SetIdle();
	}
}
