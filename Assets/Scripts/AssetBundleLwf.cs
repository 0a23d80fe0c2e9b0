/*
 * Loads an LWF animation straight from a fixed Resources path without a loader, then attaches the
 * movie named by linkage_name to the root movie and loops it. Start clears the loader and passes
 * load_callback to Load. load_callback attaches the movie and then calls SetPlay, which sends
 * every attached movie to its "Loop" label and plays it.
 */
using System.Collections.Generic;

public class AssetBundleLwf : LWFObject {

    public string linkage_name = "splash_title_pz";
    protected List<LWF.Movie> attached_movies = new List<LWF.Movie>();

    /////////////////////////////////////gameobject////////////////////////////////////////

    /////////////////////////////////////define////////////////////////////////////////////

    public AssetBundleLwf() {}

    /////////////////////////////////////coroutine/////////////////////////////////////////

    //此LWF不需要使用java做loader(載入直接讀檔)
    public void Start() {
        SetLoader(null, null, null);
        Load("ScreenAnimation/SplashScreen/splash_title_pz", "ScreenAnimation/SplashScreen/", string.Empty,
             0f, 1f, 0, null, null, true, false, null,
             load_callback, null,
             null, null, null);
    }

    public void load_callback(LWFObject lwfobj) {
        if (lwf.IsNotNull()) {
            // The instance name gets the current count as a suffix, so with the default
            // linkage_name the first attachment is named splash_title_pz0 and the next
            // splash_title_pz1.
            LWF.Movie new_splash = lwf.rootMovie.AttachMovie(linkage_name, linkage_name + attached_movies.Count.ToString(), -1);
            if (new_splash.IsNotNull()) {
                attached_movies.Add(new_splash);
            }
        }
        // SetPlay runs even when lwf was null or nothing was attached, and in that case it plays
        // nothing.
        SetPlay();
    }

    /////////////////////////////////////methods///////////////////////////////////////////

    public void SetPlay() {
        foreach (var movie in attached_movies) {
            movie.GotoLabel("Loop");
            movie.Play();
        }
    }
}
