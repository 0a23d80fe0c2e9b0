/*
 * Loads the hero effect LWF from asset bundle 9 on Start and plays a chosen label on it. The
 * loaders map a name to a .bytes or .png asset under assets/assetbundles/assetdata/. load_callback
 * attaches one efx_all_hero movie and makes the end_of_efx and end_of_atk events stop every effect
 * movie.
 */
using UnityEngine;
using System.Collections.Generic;

public class JalsatoEffect : LWFObject
{

    protected string labelName;
    protected List<LWF.Movie> effectMovies = new List<LWF.Movie>(); // called in game

    // Use this for initialization
    void Start()
    {
        AssetBundle effectBundle = Main.AssetBundleManager.modelContainer.GetAssetBundleByID(9).www.assetBundle;

        SetLoader((string name) => { return effectBundle.LoadAsset<TextAsset>("assets/assetbundles/assetdata/" + name + ".bytes").bytes; },
        (string name) => { return effectBundle.LoadAsset<Texture2D>("assets/assetbundles/assetdata/" + name + ".png"); });

        Load("Effect/EffectHero/efx_all_hero", "Effect/EffectHero/", string.Empty, 0, 1, 0, null, null, true, false, null, load_callback, null);
    }

    public void SetEffect()
    {
        // Call SetLabelName first. Before loading finishes the list is empty and nothing plays.
        foreach (var movie in effectMovies)
        {
            Debug.Log("SetEffect labelName :: " + labelName);
            movie.GotoLabel(labelName);
            movie.Play();
        }
    }

	public void load_callback(LWFObject lwfobject)
    {
        if (lwf.IsNotNull())
        {
            // The instance name appends the current list count, so the first is efx_all_hero0.
            LWF.Movie attachedMove = lwf.rootMovie.AttachMovie("efx_all_hero", "efx_all_hero" + effectMovies.Count, -1, false);

            if (attachedMove.IsNotNull())
            {
                effectMovies.Add(attachedMove);

                lwf.AddEventHandler("end_of_efx", SetStopEFX);
                lwf.AddEventHandler("end_of_atk", SetStopEFX);
            }
        }
    }

    void SetStopEFX(LWF.Movie movie, LWF.Button button)
    {
        foreach (var movieE in effectMovies)
        {
            movieE.Stop();
        }
    }

    public void SetLabelName(string name)
    {
        labelName = name;
    }
}
