/*
 * Only an object named StartButton reacts to clicks: it saves the ready stage for the return trip,
 * then changes scene.
 */
using UnityEngine;

public class ReadyToPlayButton : MonoBehaviour
{
    void OnClick()
    {
        if (name == "StartButton")
        {
            MonoInstance<WorldManage>.Instance.readyToPlayManage.SetNavigationForBackToReady();
            MonoInstance<WorldManage>.Instance.ChangeScene(gameObject);
        }
    }
}
