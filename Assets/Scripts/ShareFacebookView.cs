/*
 * Forwards a click to the ShareFacebookController that RequireComponent keeps on the same
 * GameObject and that Awake caches.
 */
using UnityEngine;

[RequireComponent(typeof(ShareFacebookController))]
public class ShareFacebookView : MonoBehaviour
{
  private ShareFacebookController shareFacebookController;

  private void Awake()
  {
    shareFacebookController = GetComponent<ShareFacebookController>();
  }

  public void OnClick()
  {
    shareFacebookController.Share();
  }
}
