/*
 * Female creation-scene character: Init sets the gender, and SetFirstCustomize acts only on first
 * load. It then stops CreaterCtrl's mini loading indicator and sets the male character's order to
 * 1; later onload_complete events do nothing.
 */
using UnityEngine;


public class PlayerCreateSceneDisplayCharacterFemale : PlayerCreateSceneDisplayCharacter
{
    public override void Init ()
    {
        gender = Gender.Female;
    }
    public override void SetFirstCustomize (LWF.Movie movie, LWF.Button button)
    {
        if (isFirstLoad) {
            base.SetFirstCustomize (movie, button);
            MonoInstance<CreaterCtrl>.Instance.miniLoading.StopLoad ();
            MonoInstance<CreaterCtrl>.Instance.playerMaleObject.SetOrder (1);
        }
    }
}
