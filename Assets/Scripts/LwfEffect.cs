/*
 * Plays an LWF effect whose data path, texture path and label come from public fields.
 * SetGetEffect and SetMovie both load the data on first use, through a loader that reads from the
 * asset bundle with ID 9, and play once loading completes; later calls play directly. SetGetEffect
 * plays labelName with the level-up sound, while SetMovie plays a label chosen by the caller,
 * without sound.
 */
using LWF;
using System;
using System.Collections.Generic;
using UnityEngine;

public class LwfEffect : LWFObject
{
	protected bool isLoaded;

	public string labelName;

	public string linkage;

	public string pathByte;

	public string path;

	protected List<Movie> effectMovies = new List<Movie>();

	public new void SetGetEffect()
	{
		if (!this.isLoaded)
		{
			AssetBundle bundle = Main.AssetBundleManager.modelContainer.GetAssetBundleByID(9).www.assetBundle;
			// The loader is set on the LWFObject type, not on this instance. For a requested name
			// n it reads assets/assetbundles/assetdata/n.bytes for data and n.png for textures.
			LWFObject.SetLoader(delegate(string name)
			{
				return bundle.LoadAsset<TextAsset>("assets/assetbundles/assetdata/" + name + ".bytes").bytes;
			}, delegate(string name)
			{
				return bundle.LoadAsset<Texture2D>("assets/assetbundles/assetdata/" + name + ".png");
			}, null);
			this.isLoaded = base.Load(this.pathByte, this.path, string.Empty, 0f, 1f, 0, null, null, true, false, null, new Action<LWFObject>(this.load_callback), null, null, null, null);
		}
		else
		{
			this.Play(true);
		}
	}

	public void SetMovie(string movieName)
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
			this.isLoaded = base.Load(this.pathByte, this.path, string.Empty, 0f, 1f, 0, null, null, true, false, null, new Action<LWFObject>(delegate(LWFObject lwfobject) { this.PlayMovieLabel(movieName); }), null, null, null, null);
		}
		else
		{
			this.PlayMovieLabel(movieName);
		}
	}

	/// <summary>
	/// Attaches the movie symbol named labelName, then jumps to the label of the same name. Passing
	/// false for isSound skips the level-up sound.
	/// </summary>
	private void Play(bool isSound = true)
	{
		Movie movie = this.lwf.rootMovie.AttachMovie(this.labelName, this.labelName + this.effectMovies.Count, -1, false, null, null, null, null, null, null);
		movie.GotoLabel(this.labelName);
		movie.Play();
		if (isSound)
		{
			Main.SoundManager.PlaySFXFromEnum(SoundManager.SfxName.LevelupSound, false);
		}
	}

	public void load_callback(LWFObject lwfobject)
	{
		this.Play(true);
	}

	public void load_callback_nosound(LWFObject lwfobject)
	{
		this.Play(false);
	}

	/// <summary>
	/// The attached symbol is still chosen by labelName, but playback starts at movieName, and no
	/// sound plays.
	/// </summary>
	public void PlayMovieLabel(string movieName)
	{
		Movie movie = this.lwf.rootMovie.AttachMovie(this.labelName, this.labelName + this.effectMovies.Count, -1, false, null, null, null, null, null, null);
		movie.GotoLabel(movieName);
		movie.Play();
	}
}
