/*
 * Shares shareMessage on Facebook. Share reads the localized title, then logs in through
 * Main.FacebookManager. The login callback posts the link only when the code counts as success;
 * otherwise it logs the code and message as an error.
 */
using UnityEngine;

public class ShareFacebookController : MonoBehaviour
{
  public string shareMessage;

  public void Share()
  {
    string contentTitle = Localization.Get("fb_share_title");
    FacebookManager facebookManager = Main.FacebookManager;

    facebookManager.Login(delegate(int code, string message)
    {
      if (API_Code.CodeIsSuccess(code))
      {
        facebookManager.ShareLink(contentTitle, shareMessage);
      }
      else
      {
        Debug.LogError("ERROR : CODE= " + code + " MESSAGE= " + message);
      }
    });
  }
}
