/*
 * Shows one stage's name and region icon, dimmed if the player lacks that stage, and on click
 * opens the world scene with that stage queued for play.
 */
using UnityEngine;

public class LocationThumb : MonoBehaviour
{
    public UI2DSprite iconStage;
    public UILabel locationName;

    private StageGeneral stage;

    public void Init(StageGeneral location)
    {
        this.stage = location;
        locationName.text = location.stageName;
        iconStage.sprite2D = MonoInstance<SpriteSheetUtil>.Instance.GetSpriteByName("icon_stage_" + location.regionName.ToString());
        // Stages found in the player's stage records are drawn at full opacity; all others are
        // drawn at 0.3.
        float alpha = (Main.GameManager.player.stages.IsContainsKey((int)location.id) ? 1f : 0.3f);
        this.SetAlpha(alpha);
    }

    public void SetAlpha(float value)
    {
        iconStage.alpha = value;
    }

    public void OnClick()
    {
        // Clicking a stage that is not in the player's records does nothing.
        if (Main.GameManager.player.stages.IsContainsKey((int)stage.id))
        {
            Main.GameManager.isOpenReadyForPlayPanel = true;
            Main.GameManager.stageForReady = stage;
            Main.GameManager.ChangeScene(GameManager.Scene.World);
        }
    }
}
