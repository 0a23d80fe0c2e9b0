/*
 * Shared holder for the hair, eye and mouth option lists that
 * UserAppearanceDataPaser.GetAppearanceData fills.
 */
using System.Collections.Generic;
using UnityEngine;

public class UserAppearanceModelContainer:Singleton<UserAppearanceModelContainer>
{
    public List<UserAppearanceData> hairList;
    public List<UserAppearanceData> eyeList;
    public List<UserAppearanceData> mouthList;
}
