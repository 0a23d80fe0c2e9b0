/*
 * Loads and plays the treasure-opening LWF effect: Init loads the data, the load callback attaches
 * one effect movie and subscribes to its timeline events, and playAnim sends each attached movie
 * to the treasure label. The end_of_tresure and show_item events are forwarded to the
 * OnAnimComplete and OnShowItem events.
 */
using LWF;

public class TreasureLWFManager : Character
{
    private const string PATH_TEXTURE_ATLAS = "LWF/treasure/Mesh/";
    private string pathTextureName = "Effect/TreasureEffect/";
    private string pathByteName = "Effect/TreasureEffect/efx_treasure";
    public delegate void Action();

    public event Action OnAnimComplete;
    public event Action OnShowItem;

    public void Init()
    {
        this.linkage_name = "efx_treasure";
        LoadResource(this.pathByteName, this.pathTextureName);
    }

    private void LoadResource(string pathByte, string pathTexture)
    {
        base.Load(pathByte, pathTexture, string.Empty, 0, 1, 0, null, null, true, false, null, load_callback);
    }

    public void load_callback(LWFObject lwfobj)
    {
        if (this.lwf.IsNotNull())
        {
            // The instance name takes the count of movies already attached as a suffix, so each
            // attachment gets a distinct name; the events are subscribed only when the attach
            // succeeds.
            Movie effect = lwf.rootMovie.AttachMovie(linkage_name, linkage_name + attached_movies.Count.ToString());
            if (effect.IsNotNull())
            {
                attached_movies.Add(effect);

                //set call back to action that attached obj has done
                this.lwf.AddEventHandler("end_of_tresure", EndOfTreasureAnim);
                this.lwf.AddEventHandler("show_item", ShowItem);
            }
        }
    }

    public void playAnim()
    {
        foreach (Movie m in attached_movies)
        {
            m.GotoLabel("treasure");
            m.Play();
        }
    }

    /// <summary>
    /// Swaps a texture in the shared LWF texture cache. The key is the path without its leading LWF
    /// segment, or only the first segment otherwise, so LWF/treasure/Mesh/a becomes treasure/Mesh/a
    /// and foo/bar becomes foo. The cached material gets the new texture and the LWF/Normal shader
    /// and is filed under the new texture's name; the old key is dropped only when that name was
    /// not already present.
    /// </summary>
    private void replace(string old_texture_name, UnityEngine.Texture2D new_texture)
    {
        var texture_cache = LWF.UnityRenderer.ResourceCache.SharedInstance().textureCache;
        UnityEngine.Shader shader = UnityEngine.Shader.Find("LWF/Normal");
        string old_key = null;
        var texture_name_splitter = old_texture_name.Split('/');
        if (texture_name_splitter[0] == "LWF")
        {
            for (int i = 1; i < texture_name_splitter.Length; i++)
            {
                old_key += texture_name_splitter[i];
                if (i + 1 < texture_name_splitter.Length)
                    old_key += "/";
            }
        }
        else
        {
            old_key = texture_name_splitter[0];
        }

        if (texture_cache.IsNotNull() && texture_cache.ContainsKey(old_key))
        {
            var cache_item = texture_cache[old_key];
            var context = cache_item.Entity();
            context.material.mainTexture = new_texture;
            context.material.shader = shader;
            if (texture_cache.ContainsKey(new_texture.name))
            {
                texture_cache[new_texture.name] = cache_item;
            }
            else
            {
                texture_cache.Add(new_texture.name, cache_item);
                texture_cache[old_key] = null;
                texture_cache.Remove(old_key);
            }
        }
    }

    private void ShowItem(Movie movie, LWF.Button button)
    {
        if (this.OnShowItem.IsNotNull())
        {
            this.OnShowItem();
        }
    }

    private void EndOfTreasureAnim(Movie movie, LWF.Button button)
    {
        // The movie that raised the event is stopped before listeners are told.
        movie.Stop();
        if (this.OnAnimComplete.IsNotNull())
        {
            this.OnAnimComplete();
        }
    }
}
