/*
 * Forwards a click to the current scene's controller to change scene; in the Shop scene, the
 * ShopBTN object itself is ignored.
 */
using UnityEngine;

public class NavigationIcon : MonoBehaviour {

    void OnClick() {
       if (Main.GameManager.onScene == GameManager.Scene.Home) {
            HomeSceneController.Instance.ChangeScene(gameObject);
        } else if (Main.GameManager.onScene == GameManager.Scene.Shop && gameObject.name != "ShopBTN") {
            ShopController.Instance.ChangeScene(gameObject);
        }
    }
}
