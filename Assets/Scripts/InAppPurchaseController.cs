/*
 * Runs the purchase screen scene: on start it makes the status bar's back button fade the scene
 * out and return to the world scene.
 */
using UnityEngine;

public class InAppPurchaseController : SceneInstance<InAppPurchaseController> {
    protected override void Start() {
        Debug.Log("InAppPurchaseController.Start");
        base.Start();

        MonoInstance<StatusBar>.Instance.AddOnClickToBackButton(button => {
            ShowSceneFader(true, () => { 
                Main.GameManager.ChangeScene(GameManager.Scene.World);
            });
        });
    }
}
