using System;
using System.Collections.Generic;
using UnityEngine;

// A character shown in a menu scene from its LWF file: the subclass attaches its movie once the file is loaded.
public class DisplayCharacter : LWFObject
{
	protected string linkage_name = string.Empty;

	protected List<LWF.Movie> attached_movies = new List<LWF.Movie>();

	protected AssetBundle assetBundle;

	public void Init(string linkageName, string pathByte, string pathTexture, AssetBundle bundle = null)
	{
		linkage_name = linkageName;
		assetBundle = bundle;
		// Movies from an earlier load are dropped before loading again.
		attached_movies.Clear();
		// OnloadComplete runs once the file is loaded; subclasses attach their movies there.
		Load(pathByte, pathTexture, string.Empty, 0f, 1f, 0, null, null, true, false, null, OnloadComplete, null, null, null, null);
	}

	// The LWF is already in place: go straight to its set up.
	public void BypassLoad()
	{
		OnloadComplete(this);
	}

	/// <summary>
	/// Empty here; subclasses fill attached_movies.
	/// </summary>
	protected virtual void OnloadComplete(LWFObject lwfObj)
	{
	}

	public void SetOrder(int order)
	{
		sortingOrder = order;
	}

	public virtual void SetDefult()
	{
		// Label names must match the LWF labels exactly as spelled.
		SetCharacterAnimation("Defult_load");
	}

	public virtual void SetIdle()
	{
		SetCharacterAnimation("Idle");
	}

	// Puts the handler on the event in place of the one given (null: none to take off).
	public void SetEventHandler(string eventName, Action<LWF.Movie, LWF.Button> handler, Action<LWF.Movie, LWF.Button> replacedHandler)
	{
		if (replacedHandler != null)
		{
			lwf.RemoveEventHandler(eventName, replacedHandler);
		}
		lwf.AddEventHandler(eventName, handler);
	}

	public void SetCharacterAnimation(string labelName)
	{
		// With no movies attached this does nothing.
		foreach (LWF.Movie movie in attached_movies)
		{
			movie.GotoLabel(labelName);
			movie.Play();
		}
	}
}
