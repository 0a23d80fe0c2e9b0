/*
 * Loads the monster effect LWF from asset bundle 9 on Start. Each SetEffect call attaches a fresh
 * efx_all_monster movie and plays labelName on it.
 */
using UnityEngine;
using System.Collections.Generic;

public class MonsterEffect : LWFObject
{

    protected string labelName;
    protected List<LWF.Movie> effectMovies = new List<LWF.Movie>(); // called in game

    // Use this for initialization
    void Start()
    {
        AssetBundle effectBundle = Main.AssetBundleManager.modelContainer.GetAssetBundleByID(9).www.assetBundle;

        SetLoader((string name) => { return effectBundle.LoadAsset<TextAsset>("assets/assetbundles/assetdata/" + name + ".bytes").bytes; },
        (string name) => { return effectBundle.LoadAsset<Texture2D>("assets/assetbundles/assetdata/" + name + ".png"); });

        Load("Effect/EffectMonster/efx_all_monster", "Effect/EffectMonster/", string.Empty, 0, 1, 0, null, null, true, false, null, load_callback, null);
    }

    public void SetEffect()
    {
        // Nothing is kept from load_callback here, so every call creates a new attached movie.
        // Calls made before lwf exists do nothing.
        if (lwf.IsNotNull())
        {
            LWF.Movie attachedMove = lwf.rootMovie.AttachMovie("efx_all_monster", "efx_all_monster" + effectMovies.Count, -1, false);

            attachedMove.GotoLabel(labelName);
            attachedMove.Play();
        }
    }

	public void load_callback(LWFObject lwfobject)
    {
    }

    public void SetLabelName(string name)
    {
        labelName = name;
    }
}
