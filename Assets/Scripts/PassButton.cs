/*
 * Button component whose click message reaches an empty method, so clicks have no effect.
 */
using UnityEngine;

public class PassButton : MonoBehaviour
{
    void OnClick()
    {
    }
}
