/*
 * Plays the login title animation. Load starts an asynchronous load, load_callback attaches the
 * title movie and listens for "end_of_splash", and FinishedCallback then reveals the login scene's
 * tap-to-start object.
 */
using System.Collections.Generic;
using LWF;
using UnityEngine;

public class LoginLWF : LWFObject
{
	public string linkage_name = "splash_title_pz";

	protected List<Movie> attached_movies = new List<Movie>();

	public void Load()
	{
		// Null loaders are passed here, while the comic passes loaders that read from an asset
		// bundle.
		LWFObject.SetLoader(null, null, null);
		Load("ScreenAnimation/SplashScreen/splash_title_pz", "ScreenAnimation/SplashScreen/", string.Empty, 0f, 1f, 0, null, null, true, false, null, load_callback, null, null, null, null);
	}

	public void load_callback(LWFObject lwfobj)
	{
		if (base.lwf.IsNotNull())
		{
			Movie movie = base.lwf.rootMovie.AttachMovie(linkage_name, linkage_name + attached_movies.Count, -1, false, null, null, null, null, null, null);
			if (movie.IsNotNull())
			{
				attached_movies.Add(movie);
				base.lwf.AddEventHandler("end_of_splash", FinishedCallback);
			}
		}
		// SetPlay runs even when no LWF loaded; with no attached movies it does nothing.
		SetPlay();
	}

	public void SetPlay()
	{
		foreach (Movie attached_movie in attached_movies)
		{
			attached_movie.GotoLabel("splash_title_pz");
			attached_movie.Play();
		}
	}

	public void FinishedCallback(Movie movie, Button button)
	{
		MonoInstance<LoginSceneController>.Instance.tapToStart.SetActive(true);
	}
}
