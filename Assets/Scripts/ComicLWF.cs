/*
 * Plays a region's intro comic once, using an LWF animation loaded from an asset bundle. PlayComic
 * checks the region's saved cutscene flag, makes the label the close button and starts an
 * asynchronous load. load_callback then attaches the comic movie, listens for "end_of_comic" and
 * calls SetPlay, which jumps to the current language's label and computes lastFrame. Before the
 * end event, a tap on the label skips to lastFrame; after it, the cutscene is saved as seen and a
 * tap destroys the comic and opens the region's levels.
 */
using System;
using System.Collections.Generic;
using LWF;
using UnityEngine;

public class ComicLWF : LWFObject
{
	public UILabel label;

	public string linkage_name;

	private RegionGeneral region;

	private bool isReadyToClose;

	private int lastFrame;

	protected List<Movie> attached_movies = new List<Movie>();

	public bool PlayComic(RegionGeneral region)
	{
		this.region = region;
		// The comic plays only when the save holds a flag for the region and that flag is false;
		// otherwise nothing is loaded and false is returned.
		if (Singleton<SaveManager>.Instance.GetCutSceneByRegion(region.regionName).IsNotNull() && !Singleton<SaveManager>.Instance.GetCutSceneByRegion(region.regionName))
		{
			UIEventListener.Get(label.gameObject).onClick = Close;
			// The linkage name is one-based while the folder uses the raw value, so region value 0
			// loads "Comic/0/comic1".
			linkage_name = "comic" + ((int)region.regionName + 1);
			lwfLoadCallbacks = new List<Action<LWFObject>>();
			AssetBundle bundle = Main.AssetBundleManager.modelContainer.GetAssetBundleByID(8).www.assetBundle;
			SetLoader((string name) => bundle.LoadAsset<TextAsset>("assets/assetbundles/assetdata/" + name + ".bytes").bytes, (string name) => bundle.LoadAsset<Texture2D>("assets/assetbundles/assetdata/" + name + ".png"), null);
			Load("Comic/" + (int)region.regionName + "/" + linkage_name, "Comic/" + (int)region.regionName + "/", string.Empty, 0f, 1f, 0, null, null, true, false, null, load_callback, null, null, null, null);
			return true;
		}
		return false;
	}

	public void load_callback(LWFObject lwfobj)
	{
		Debug.Log("load_callback");
		if (base.lwf.IsNotNull())
		{
			Debug.Log("load_callback linkage_name :: " + linkage_name);
			// The instance name appends the number of movies already attached, so each attach gets
			// a distinct name.
			Movie movie = base.lwf.rootMovie.AttachMovie(linkage_name, linkage_name + attached_movies.Count, -1, false, null, null, null, null, null, null);
			if (movie.IsNotNull())
			{
				attached_movies.Add(movie);
				base.lwf.AddEventHandler("end_of_comic", FinishedCallback);
				Debug.Log("load_callback :: " + movie);
			}
			base.gameObject.SetActive(true);
			label.text = string.Empty;
			isReadyToClose = false;
			SetPlay();
		}
	}

	public void SetPlay()
	{
		foreach (Movie attached_movie in attached_movies)
		{
			Debug.Log("SetPlay Localization.language :: " + Localization.language);
			Movie movie = attached_movie.GotoLabel(Localization.language);
			movie.Play();
			Debug.Log("SetPlay PGConstants.LANGUAGE_COUNT :: " + PGConstants.LANGUAGE_COUNT);
			Debug.Log("SetPlay clip.totalFrames :: " + movie.totalFrames);
			Debug.Log("SetPlay clip.currentFrame :: " + movie.currentFrame);
			// This assumes the clip holds equal sections, one per language. For example, at label
			// frame 40 with 90 total frames and 3 languages, lastFrame = 40 + 30 - 1 = 69, the
			// last frame of that section. Only the value from the last movie in the list is kept.
			lastFrame = movie.currentFrame + movie.totalFrames / PGConstants.LANGUAGE_COUNT - 1;
			Debug.Log("SetPlay lastFrame :: " + lastFrame);
		}
	}

	public void FinishedCallback(Movie movie, Button button)
	{
		Singleton<SaveManager>.Instance.SetCutSceneByRegion(region.regionName, true);
		isReadyToClose = true;
		label.text = Localization.Get("shop_tab_continue");
		base.enabled = false;
	}

	public void Close(GameObject btn)
	{
		// isReadyToClose is set only by FinishedCallback, so an earlier tap skips ahead instead of
		// closing.
		if (isReadyToClose)
		{
			// Unity destroys the object at the end of the frame, so the calls after Destroy still
			// run with this object's region.
			MonoInstance<WorldManage>.Instance.levelManage.isComicLoaded = false;
			UnityEngine.Object.Destroy(base.gameObject);
			MonoInstance<WorldManage>.Instance.levelManage.OpenLevelWithRegion(region);
			if (Main.TutorialManager.IsValidTutorialState() && Main.TutorialManager.GetCurrentTutorialSequenceKey() == "WorldMap_2")
			{
				Main.TutorialManager.NextSequence();
			}
		}
		else
		{
			foreach (Movie attached_movie in attached_movies)
			{
				Debug.Log("attached_movie lastFrame :: " + lastFrame + " :: total :: " + attached_movie.totalFrames);
				attached_movie.GotoFrame(lastFrame);
				attached_movie.Play();
			}
		}
	}
}
