/*
 * Opens LINE with shareMessage as its text. If PackageUtil says the LINE package cannot be opened,
 * the Google Play store page opens instead.
 */
using UnityEngine;

public class ShareLineController : MonoBehaviour
{
  public string shareMessage;

  public string shareUrl { get; private set; }
  public string storeURl { get; private set; }
  public string lineUrl { get; private set; }

  public void Share()
  {
    storeURl = "https://play.google.com/store/apps/details?id=jp.naver.line.android";
    // The message is percent-escaped for the URL path, and a null message becomes an empty text.
    shareUrl = "line://msg/text/" + System.Uri.EscapeDataString(shareMessage ?? "");
    lineUrl = "jp.naver.line.android";

    string url = PackageUtil.CanOpenUrl(lineUrl) ? shareUrl : storeURl;
    Application.OpenURL(url);
  }
}
