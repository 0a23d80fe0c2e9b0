/*
 * Shows a guardian as an LWF animation whose data and textures come from that guardian's asset
 * bundle. Init and InitGacha both point the LWF loader at the bundle, start the base display, and
 * push it behind other sprites. Init can then show the guardian dimmed. InitGacha instead plays
 * the opening gacha clip. SetColor is separate: it swaps the texture, tint and shader on a
 * material already held in LWF's shared texture cache and moves that cache entry under the new
 * texture's name.
 */
using System.Collections;
using System.Collections.Generic;
using LWF;
using UnityEngine;

public class GuardianDisplayCharacter : DisplayCharacter
{
	/// <summary>
	/// Set by Init or InitGacha and kept so callers can read which guardian is shown.
	/// </summary>
	public Guardians guardian;

	/// <summary>
	/// With isDim true, the dark idle clip is played later by a coroutine instead of the normal
	/// wait.
	/// </summary>
	public void Init(Guardians guardian, bool isDim = false)
	{
		this.guardian = guardian;
		string linkName = guardian.linkage_name;
		string path_byte = guardian.pathByte;
		string path_texture = guardian.pathTexture;
		AssetBundle assetBundle = Main.AssetBundleManager.modelContainer.GetAssetBundleByID(guardian.assetBundlePathID).www.assetBundle;
		// The loader lambdas capture this guardian's bundle and map each asset name to a fixed
		// path inside it, e.g. "body" becomes "assets/assetbundles/assetdata/body.bytes" for data
		// and ".png" for the texture; they are registered before the base Init call below.
		LWFObject.SetLoader((string name) => assetBundle.LoadAsset<TextAsset>("assets/assetbundles/assetdata/" + name + ".bytes").bytes, (string name) => assetBundle.LoadAsset<Texture2D>("assets/assetbundles/assetdata/" + name + ".png"), null);
		Init(linkName, path_byte, path_texture, assetBundle);
		// Starts behind other sprites: Default layer, sorting order -5.
		StepBack(-5);
		if (isDim)
		{
			// Opaque mid grey (100, 100, 100, 255).
			Color32 col = new Color32(100, 100, 100, byte.MaxValue);
			SetGuadianColor(col);
		}
		else
		{
			StartCoroutine(YieldWaitLoading());
		}
	}

	/// <summary>
	/// Same loading steps as Init without the dim option, followed by a jump to the "OpenGacha"
	/// label.
	/// </summary>
	public void InitGacha(Guardians guardian)
	{
		this.guardian = guardian;
		string linkName = guardian.linkage_name;
		string path_byte = guardian.pathByte;
		string path_texture = guardian.pathTexture;
		AssetBundle assetBundle = Main.AssetBundleManager.modelContainer.GetAssetBundleByID(guardian.assetBundlePathID).www.assetBundle;
		LWFObject.SetLoader((string name) => assetBundle.LoadAsset<TextAsset>("assets/assetbundles/assetdata/" + name + ".bytes").bytes, (string name) => assetBundle.LoadAsset<Texture2D>("assets/assetbundles/assetdata/" + name + ".png"), null);
		Init(linkName, path_byte, path_texture, assetBundle);
		StepBack(-5);
		StartCoroutine(YieldWaitLoading());
		PlayGachaAnimation();
	}

	public void PlayGachaAnimation()
	{
		// attached_movies belongs to the base display; each movie jumps to the label and plays
		// from there.
		foreach (LWF.Movie attached_movie in attached_movies)
		{
			attached_movie.GotoLabel("OpenGacha");
			attached_movie.Play();
		}
	}

	public void SetGuadianColor(Color color)
	{
		StartCoroutine(SetDimGuardian(color));
	}

	/// <summary>
	/// Waits for the end of the frame before switching each movie to "Idle_dark", then waits about
	/// one frame more before raising the display to sorting order 1 on Default.
	/// </summary>
	private IEnumerator SetDimGuardian(Color color)
	{
		yield return new WaitForEndOfFrame();
		foreach (LWF.Movie attached_movie in attached_movies)
		{
			attached_movie.GotoLabel("Idle_dark");
			attached_movie.Play();
		}
		yield return new WaitForSeconds(Time.deltaTime);
		StepFront(1);
	}

	private IEnumerator YieldWaitLoading()
	{
		yield return new WaitForSeconds(0.1f);
	}

	public void StepBack(int sorting)
	{
		base.sortingLayerName = "Default";
		base.sortingOrder = sorting;
	}

	public void StepFront(int sorting, string layer = "Default")
	{
		base.sortingLayerName = layer;
		base.sortingOrder = sorting;
	}

	/// <summary>
	/// The cache key comes from the old texture name. "LWF/foo/bar" drops the leading "LWF" and
	/// becomes "foo/bar"; any other name keeps only its first segment, so "baz" stays "baz".
	/// Nothing changes if that key is not cached.
	/// </summary>
	public void SetColor(Texture new_texture, Color color)
	{
		string name = new_texture.name;
		Dictionary<string, UnityRenderer.CacheItem<UnityRenderer.TextureContext>> textureCache = UnityRenderer.ResourceCache.SharedInstance().textureCache;
		Shader shader = Shader.Find("LWF/Normal");
		string text = null;
		string[] array = name.Split('/');
		if (array[0] == "LWF")
		{
			for (int i = 1; i < array.Length; i++)
			{
				text += array[i];
				if (i + 1 < array.Length)
				{
					text += "/";
				}
			}
		}
		else
		{
			text = array[0];
		}
		if (textureCache.IsNotNull() && textureCache.ContainsKey(text))
		{
			UnityRenderer.CacheItem<UnityRenderer.TextureContext> cacheItem = textureCache[text];
			UnityRenderer.TextureContext textureContext = cacheItem.Entity();
			textureContext.material.mainTexture = new_texture;
			textureContext.material.color = color;
			textureContext.material.shader = shader;
			// Moves the entry from the old key to the new texture name. If the new name is already
			// a key, that key is overwritten and the old key is left in place.
			if (!textureCache.ContainsKey(new_texture.name))
			{
				textureCache.Add(new_texture.name, cacheItem);
				textureCache[text] = null;
				textureCache.Remove(text);
			}
			else
			{
				textureCache[new_texture.name] = cacheItem;
			}
		}
	}
}
