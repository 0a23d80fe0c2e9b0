/*
 * Sets up LWF loaders that read animation bytes and textures from an asset bundle, loads the
 * ambient effect data, picks a label from the stage's region, and attaches one ambient movie that
 * jumps to that label and plays. Init drives the whole sequence, and SetAmbient relies on
 * labelName having been chosen before it runs.
 */
using LWF;
using UnityEngine;
using System.Collections.Generic;

public class AmbientController : LWFObject
{
    protected string labelName;
    protected List<LWF.Movie> effectMovies = new List<Movie>();

    public void Init(RegionName stage)
    {
        var bundle = Main.AssetBundleManager.modelContainer.GetAssetBundleByID(9).www.assetBundle;
        // Both loaders build the same bundle path from the requested name; one reads the .bytes
        // data and the other the .png texture.
        SetLoader((name) =>
        {
            var dataText = bundle.LoadAsset<TextAsset>("assets/assetbundles/assetdata/" + name + ".bytes");
            return dataText.bytes;
        }, (name) =>
        {
            return (Texture2D)bundle.LoadAsset<Texture2D>("assets/assetbundles/assetdata/" + name + ".png");
        },null);

        this.Load("Effect/Ambient/all_ambient", "Effect/Ambient/", string.Empty, 0, 1, 0, null, null, true, false, null, load_callback);

        //dict for set label name
        switch (stage)
        {
            case RegionName.Volcano:
            case RegionName.Ayothaya:
                labelName = "Flame";
                break;
            case RegionName.Beach:
            case RegionName.BarbelTower:
            case RegionName.DiamondMine:
            case RegionName.BossNest:
                labelName = "Sunshine";
                break;
            case RegionName.Desert:
                labelName = "Desert";
                break;
            case RegionName.Forest:
                labelName = "Forest";
                break;
            case RegionName.Crystal:
                labelName = "Crystal";
                break;
            case RegionName.Ice:
                labelName = "Snow";
                break;
        }
        SetAmbient();
    }

    public void SetAmbient()
    {
        // While lwf is still null the call does nothing.
        if (this.lwf.IsNotNull())
        {
            var effect = lwf.rootMovie.AttachMovie("all_ambient", "all_ambient" + effectMovies.Count.ToString());
            effect.GotoLabel(labelName);
            effect.Play();
        }
    }

    public void load_callback(LWFObject lwfobject)
    {

    }
}
