/*
 * Plays a "get" effect together with the level-up sound. The first SetGetEffect call points LWF's
 * loader at the asset bundle with ID 9 and loads the effect data, with load_callback passed as the
 * callback that plays it. Later calls skip loading and play at once. Each play attaches an efx_get
 * movie to the root movie and starts it at the efx_get label.
 */
using System;
using LWF;
using System.Collections.Generic;
using UnityEngine;

public class EffectGet : LWFObject
{
	protected bool isLoaded;

	protected List<Movie> effectMovies = new List<Movie>();

	protected string labelName = "efx_get";

	public new void SetGetEffect()
	{
		if (!this.isLoaded)
		{
			AssetBundle bundle = Main.AssetBundleManager.modelContainer.GetAssetBundleByID(9).www.assetBundle;
			LWFObject.SetLoader(delegate(string name)
			{
				return bundle.LoadAsset<TextAsset>("assets/assetbundles/assetdata/" + name + ".bytes").bytes;
			}, delegate(string name)
			{
				return bundle.LoadAsset<Texture2D>("assets/assetbundles/assetdata/" + name + ".png");
			}, null);
			// isLoaded keeps Load's result, so if Load reports failure the next call tries loading
			// again instead of playing.
			this.isLoaded = base.Load("Effect/EffectGet/efx_get", "Effect/EffectGet/", string.Empty, 0f, 1f, 0, null, null, true, false, null, new Action<LWFObject>(this.load_callback), null, null, null, null);
		}
		else
		{
			this.Play();
		}
	}

	public void Play()
	{
		Movie movie = this.lwf.rootMovie.AttachMovie("efx_get", "efx_get" + this.effectMovies.Count.ToString(), -1, false, null, null, null, null, null, null);
		movie.GotoLabel(this.labelName);
		movie.Play();
		Main.SoundManager.PlaySFXFromEnum(SoundManager.SfxName.LevelupSound, false);
	}

	public void load_callback(LWFObject lwfobject)
	{
		this.Play();
	}
}
