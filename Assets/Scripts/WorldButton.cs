/*
 * Opens a home-scene panel chosen by the clicked button's GameObject name; an unlisted name does
 * nothing.
 */
using UnityEngine;

public class WorldButton : MonoBehaviour
{
    //Click to Select Action
    //All Button Click, Open Panel, Some Action
    private void OnClick()
    {
        if (gameObject.name == "StatusButton")
        {
            MonoInstance<HomeSceneController>.Instance.OpenStatusPanel();
        }
        else if (gameObject.name == "TrainingButton")
        {
            MonoInstance<HomeSceneController>.Instance.OpenTrainingPanel();
        }
        else if (gameObject.name == "SettingButton")
        {
            // Settings goes through HomeSceneController's settingManage field, and the friend code
            // panel goes through FriendCodeController.
            MonoInstance<HomeSceneController>.Instance.settingManage.SetSettingPanel(true);
        }
        else if (gameObject.name == "FriendCodeRedeemButton")
        {
            MonoInstance<FriendCodeController>.Instance.SetFriendCodePanel(true);
        }
    }
}
