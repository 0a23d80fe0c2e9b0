/*
 * Forwards a click to the ShareLineController that RequireComponent keeps on this GameObject,
 * cached in Awake.
 */
using UnityEngine;

[RequireComponent(typeof(ShareLineController))]
public class ShareLineView : MonoBehaviour
{
  private ShareLineController shareLineController;

  private void Awake()
  {
    shareLineController = GetComponent<ShareLineController>();
  }

  public void OnClick()
  {
    shareLineController.Share();
  }
}
