/*
 * Plays rune effects from one LWF asset. Start begins loading the asset, and its callback marks it
 * as loaded. After that, each SetEffect call attaches a new efx_rune_pet movie to the root and
 * plays it from the named label.
 */
using LWF;
using System;
using System.Collections.Generic;
using UnityEngine;

public class PetEffect : LWFObject
{
	bool isEffectloaded =  false;

	protected string[] linkage_name = new string[]{
		"efx_hit"
		, "efx_rune_attack"
		, "efx_rune_heart"
		, "efx_rune_mana"
		, "efx_rune_gold"
		,"efx_rune_pet"
	};

	protected List<Movie> effectMovies = new List<Movie>();

	// Use this for initialization
	void Start ()
	{
		// load_callback is passed so the loaded flag is set when loading completes.
		Load("Effect/PetGemUp/efx_rune_pet", "Effect/PetGemUp/", string.Empty, 0f, 1f, 0, null, null, true, false, null, load_callback, null, null, null, null);
	}

	public void load_callback(LWFObject lwfobj)
	{
		isEffectloaded = true;
	}

	public void SetEffect(string effectName)
	{
		// Calls made before loading completes are dropped, not queued.
		if(!isEffectloaded)
			return;

		if(lwf.IsNotNull())
		{
			// A new instance is attached on each call, with the instance name built from
			// efx_rune_pet plus effectMovies.Count.
			Movie m = lwf.rootMovie.AttachMovie("efx_rune_pet", "efx_rune_pet"+ effectMovies.Count, -1, false, null, null, null, null, null, null);
			m.GotoLabel(effectName);
			m.Play();
		}
	}
}
