using System.Collections.Generic;
using UnityEngine;

// The scene's sprites by name: Resources/SpriteSheet/<scene> and SpriteSheet/Common; the game scene's background, Background/<region>.
public class SpriteSheetUtil : MonoInstance<SpriteSheetUtil>
{
	public const string SPRITE_SHEET_PATH = "SpriteSheet/";
	public const string BACKGROUND_PATH = "Background/";

	private readonly Dictionary<string, Sprite> sprites = new Dictionary<string, Sprite>();

	private readonly Dictionary<string, Sprite> backgroundSprites = new Dictionary<string, Sprite>();

	/// <summary>
	/// Called once per scene; the previous scene's sprites are dropped.
	/// </summary>
	public void Init(string sceneName)
	{
		// Common loads first, so a scene sprite with the same name replaces the common one.
		sprites.Clear();
		AddSprites(sprites, SPRITE_SHEET_PATH + "Common");
		AddSprites(sprites, SPRITE_SHEET_PATH + sceneName);
	}

	public void InitGameSceneBackGround(string regionName)
	{
		// Only one region's backgrounds are kept at a time.
		backgroundSprites.Clear();
		AddSprites(backgroundSprites, BACKGROUND_PATH + regionName);
	}

	public Sprite GetSpriteByName(string name)
	{
		return GetSprite(sprites, SPRITE_SHEET_PATH, name);
	}

	public Sprite GetSpriteBackGroundByName(string name)
	{
		return GetSprite(backgroundSprites, BACKGROUND_PATH, name);
	}

	// A piece of the character's look or equipment from its asset bundle, in the gender's folder.
	public Texture2D GetEquipmentTextureFromAssetBundles(string name, AssetBundleBeans bundle, Gender gender)
	{
		// Loads BUNDLE_PATH, then the gender, "/", the name and ".png"; a missing asset gives
		// null.
		return bundle.www.assetBundle.LoadAsset<Texture2D>(PGConstants.BUNDLE_PATH + gender + "/" + name + ".png");
	}

	private static void AddSprites(Dictionary<string, Sprite> into, string path)
	{
		foreach (Sprite sprite in Resources.LoadAll<Sprite>(path))
		{
			into[sprite.name] = sprite;
		}
	}

	// A sprite outside the loaded sheets is loaded on its own (<path><name>).
	private static Sprite GetSprite(Dictionary<string, Sprite> from, string path, string name)
	{
		Sprite sprite;
		if (!from.TryGetValue(name, out sprite))
		{
			sprite = Resources.Load<Sprite>(path + name);
			// A miss is cached as well, so a missing name returns null afterwards without loading
			// again.
			from[name] = sprite;
		}
		return sprite;
	}
}
