/*
 * A rune effect that loads nothing until Born is called. Born loads efx_all_rune from asset bundle
 * 9, and load_callback attaches one movie named after linkage_name. SetExplore, SetCurse and
 * SetChangeGem each jump every attached movie to one fixed label and play it.
 */
using UnityEngine;
using System.Collections.Generic;

public class JalsatoGemDestroy : LWFObject
{

    protected string linkage_name = "efx_all_rune";
    protected List<LWF.Movie> attached_movies = new List<LWF.Movie>(); // called in game

    /*-----------------------------------------------------------------------------------------------------------*/

    public void Born()
    {
        Debug.Log("Born");
        AssetBundle efxBundle = Main.AssetBundleManager.modelContainer.GetAssetBundleByID(9).www.assetBundle;

        SetLoader((string name) => { return efxBundle.LoadAsset<TextAsset>("assets/assetbundles/assetdata/" + name + ".bytes").bytes; },
        (string name) => { return efxBundle.LoadAsset<Texture2D>("assets/assetbundles/assetdata/" + name + ".png"); });

        Load("Effect/GemExplore/efx_all_rune", "Effect/GemExplore/", string.Empty, 0, 1, 0, null, null, true, false, null, load_callback, null);

    }

    public void SetExplore()
    {
        Debug.Log("SetExplore");
        // Calls made before load_callback has run find an empty list and do nothing.
        foreach (var movie in attached_movies)
        {
            movie.GotoLabel("efx_rune_explore");
            movie.Play();
        }
    }

    public void SetCurse()
    {
        Debug.Log("SetCurse");
        foreach (var movie in attached_movies)
        {
            movie.GotoLabel("efx_rune_Stone");
            movie.Play();
        }
    }

    public void SetChangeGem()
    {
        Debug.Log("SetChangeGem");
        foreach (var movie in attached_movies)
        {
            movie.GotoLabel("efx_rune_change");
            movie.Play();
        }
    }

    public void load_callback(LWFObject lwfobject)
    {
        Debug.Log("load_callback");
        if (lwf.IsNotNull())
        {
            // The instance name appends the current count, so the first is efx_all_rune0. The two
            // checks skip the attach when lwf or the new movie is null.
            LWF.Movie attachedMove = lwf.rootMovie.AttachMovie(linkage_name, linkage_name + attached_movies.Count, -1, false);

            if (attachedMove.IsNotNull())
            {
                attached_movies.Add(attachedMove);
            }
        }
    }
}
