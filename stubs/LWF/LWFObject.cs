// Stand-in for LWF's Unity component (LWFObject): Load makes the LWF at once and calls the load callbacks; each frame
// advances its movies by Time.deltaTime. The file data and textures are not read (nothing is drawn).
using System;
using System.Collections.Generic;
using UnityEngine;

public class LWFObject : MonoBehaviour
{
	static Func<string, byte[]> dataLoader;
	static Func<string, Texture2D> textureLoader;
	static Action<Texture2D> textureUnloader;

	public LWF.LWF lwf;
	public string lwfName;
	public bool isAlive { get; private set; } = true; // until the component is destroyed
	protected List<Action<LWFObject>> lwfLoadCallbacks = new List<Action<LWFObject>>();
	protected List<Action<LWFObject>> lwfDestroyCallbacks = new List<Action<LWFObject>>();
	protected bool autoUpdate = true;
	string mSortingLayerName = "Default";
	int mSortingOrder;

	public string sortingLayerName { get => mSortingLayerName; set => mSortingLayerName = value; }
	public int sortingOrder { get => mSortingOrder; set => mSortingOrder = value; }

	// Loaders for the LWF data and textures; kept, since the stand-in reads no files.
	public static void SetLoader(Func<string, byte[]> lwfDataLoader = null, Func<string, Texture2D> lwfTextureLoader = null, Action<Texture2D> lwfTextureUnloader = null)
	{
		dataLoader = lwfDataLoader;
		textureLoader = lwfTextureLoader;
		textureUnloader = lwfTextureUnloader;
	}

	/// <summary>
	/// Only path, autoUpdate and the three callbacks are used. Here the prefixes, z offsets, render
	/// queue, cameras, additional colour and per-call loaders are ignored, and the result is always
	/// true. In LWF these set where textures and fonts are found and how the movie is rendered.
	/// </summary>
	public bool Load(string path, string texturePrefix = "", string fontPrefix = "", float zOffset = 0f, float zRate = 1f, int renderQueueOffset = 0,
		Camera camera = null, Camera inputCamera = null, bool autoUpdate = true, bool useAdditionalColor = false,
		Action<LWFObject> lwfDataCallback = null, Action<LWFObject> lwfLoadCallback = null, Action<LWFObject> lwfDestroyCallback = null,
		Func<string, byte[]> lwfDataLoader = null, Func<string, Texture2D> lwfTextureLoader = null, Action<Texture2D> lwfTextureUnloader = null)
	{
		if (lwf != null) DestroyLWF();
		lwfName = path;
		this.autoUpdate = autoUpdate;
		if (lwfLoadCallback != null) lwfLoadCallbacks.Add(lwfLoadCallback);
		if (lwfDestroyCallback != null) lwfDestroyCallbacks.Add(lwfDestroyCallback);
		lwf = new LWF.LWF(path);
		lwfDataCallback?.Invoke(this);
		foreach (var callback in lwfLoadCallbacks.ToArray()) callback(this);
		lwfLoadCallbacks.Clear();
		return true;
	}

	public void AddLoadCallback(Action<LWFObject> callback) { if (lwf != null) callback(this); else lwfLoadCallbacks.Add(callback); }
	public void AddEventHandler(string eventName, Action<LWF.Movie, LWF.Button> handler) => lwf?.AddEventHandler(eventName, handler);

	public void GotoAndPlay(string movieName, string label) { var m = lwf?.SearchMovieInstance(movieName); if (m != null) m.GotoAndPlay(label); }
	public void GotoAndStop(string movieName, string label) { var m = lwf?.SearchMovieInstance(movieName); if (m != null) m.GotoAndStop(label); }

	void Update()
	{
		if (lwf != null && autoUpdate) lwf.Exec(Time.deltaTime);
	}

	public void DestroyLWF()
	{
		if (lwf == null) return;
		foreach (var callback in lwfDestroyCallbacks.ToArray()) callback(this);
		lwfDestroyCallbacks.Clear();
		lwf = null;
	}

	void OnDestroy() { isAlive = false; DestroyLWF(); }
}
