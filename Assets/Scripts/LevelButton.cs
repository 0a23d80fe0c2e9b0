/*
 * Opens the ready-to-play panel for the stage this button holds when the button is chosen.
 */
using UnityEngine;

public class LevelButton : MonoBehaviour
{
	public StageGeneral stageHolding;

	public void ChooseStage()
	{
		MonoInstance<WorldManage>.Instance.OpenReadyToPlayPanel(stageHolding);
	}
}
