/*
 * Loads the hair, eye and mouth option lists from JSON text assets under Resources at
 * Data/UserAppearance and stores them in the UserAppearanceModelContainer singleton. Each file
 * must hold an array under its key (Hair, Eye or Mouth) whose entries have Name and Order. Every
 * entry is created with Gender.Male.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class UserAppearanceDataPaser
{
    public static void GetAppearanceData ()
    {
        // Resources.Load returns null for a missing asset, so reading .text throws if a file is
        // absent.
        JSONObject hairjson = new JSONObject (Resources.Load<TextAsset> ("Data/UserAppearance/HairData").text);
        JSONObject eyejson = new JSONObject (Resources.Load<TextAsset> ("Data/UserAppearance/EyeData").text);
        JSONObject mouthjson = new JSONObject (Resources.Load<TextAsset> ("Data/UserAppearance/MouthData").text);
        Singleton<UserAppearanceModelContainer>.Instance.hairList = GetData (hairjson, "Hair");
        Singleton<UserAppearanceModelContainer>.Instance.eyeList = GetData (eyejson, "Eye");
        Singleton<UserAppearanceModelContainer>.Instance.mouthList = GetData (mouthjson, "Mouth");
    }

    static List<UserAppearanceData> GetData (JSONObject json, string key)
    {
        return json [key].GetJsonObjectList ().Select (obj => GetAppearance (obj)).ToList ();
    }


    static UserAppearanceData GetAppearance (JSONObject json)
    {
        var name = json ["Name"].GetAsString ();
        var gender = Gender.Male;
        var order = json ["Order"].GetAsInteger ();
        UserAppearanceData data = new UserAppearanceData (name, gender, order);
        return data;
    }
}
