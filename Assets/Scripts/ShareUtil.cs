/// <summary>
/// Builds share messages by passing arguments to string.Format over localized templates. The
/// level-up and guardian templates take one argument, and the stage template takes region then
/// stage name.
/// </summary>
public static class ShareUtil
{
  public static string GetSharePlayerLvUpMessage(string level)
  {
    return string.Format(Localization.Get("share_level_up"), level);
  }

  public static string GetShareStageCompleteMessage(string regionName, string stageName)
  {
    return string.Format(Localization.Get("share_message_stage_complete"), regionName, stageName);
  }

  public static string GetShareUnlockGuardianMessage(string guardianName)
  {
    return string.Format(Localization.Get("share_unlock_guardian"), guardianName);
  }
}
