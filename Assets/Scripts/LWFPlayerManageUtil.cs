/*
 * Each Set method picks an item name: the costume's itemName, or else the player's current eye,
 * mouth or hair, or the equipped item's path. It pairs that name with a texture suffix and an LWF
 * part name. SetPart then loads the texture from an asset bundle, and SetTexture puts it into the
 * renderer's cache entry for that part. A bundle carried by the costume overrides any bundle
 * looked up by ID. The Disable methods clear a part by giving it a null texture.
 */
using LWF;
using UnityEngine;

// Dresses the player's character animation: each part's texture in LWF's texture cache is swapped for the chosen item's,
// from its asset bundle. Without an item named, the part is the logged-in player's.
public class LWFPlayerManageUtil : MonoInstance<LWFPlayerManageUtil>
{
	/// <summary>
	/// Bundle IDs for the face and hair textures, used when the costume carries no bundle.
	/// </summary>
	public const int EYE_BUNDLE_ID = 27;
	public const int HAIR_BUNDLE_ID = 28;
	public const int MOUTH_BUNDLE_ID = 30;

	/// <summary>
	/// Each row pairs a texture suffix with the LWF part it dresses, so a suite sets six textures
	/// across body and arms.
	/// </summary>
	private static readonly string[,] SUITE_PARTS =
	{
		{ "_Body", "BodyUp" }, { "_LowBody", "BodyLow" }, { "_L_Arm_Top", "LArm" },
		{ "_L_Arm_Bottom", "LHand" }, { "_R_Arm_Top", "RArm" }, { "_R_Arm_Bottom", "RHand" }
	};

	// Asks for the instance early.
	public void Ping()
	{
	}

	public void SetCharacterEye(CostumeLwf costume)
	{
		SetPart(costume, costume.itemName ?? Main.GameManager.player.eye, "_Eye", "Face", GetBundle(costume, EYE_BUNDLE_ID));
	}

	public void SetCharacterMouth(CostumeLwf costume)
	{
		SetPart(costume, costume.itemName ?? Main.GameManager.player.mouth, "_Mouth", "Head", GetBundle(costume, MOUTH_BUNDLE_ID));
	}

	public void SetCharacterHair(CostumeLwf costume)
	{
		HelmCostumeLwf helmCostume = costume as HelmCostumeLwf;
		EquipmentInventory helm = Main.GameManager.player.helm;
		// The style is the helm costume's hairStyle if it has one, else the equipped helm's style,
		// else Normal when no helm is worn; Normal gives the suffix "_Hair_Normal".
		string style = helmCostume != null && helmCostume.hairStyle != null ? helmCostume.hairStyle : (helm != null ? helm.style : EquipmentInventory.HairStyle.Normal).ToString();
		// A helm costume names the hair through hairName, any other costume through itemName; both
		// fall back to the player's hair.
		string hair = helmCostume != null ? helmCostume.hairName ?? Main.GameManager.player.hair : costume.itemName ?? Main.GameManager.player.hair;
		SetPart(costume, hair, "_Hair_" + style, "Hair", GetBundle(costume, HAIR_BUNDLE_ID));
	}

	// The helm, and the hair as the helm shows it.
	public void SetCharacterHelm(HelmCostumeLwf costume)
	{
		SetEquipment(costume, Main.GameManager.player.helm, "_Helm", "Helm");
		// The hair is set after the helm and from the same costume, so its style follows the helm.
		SetCharacterHair(costume);
	}

	public void SetCharacterShield(CostumeLwf costume)
	{
		SetEquipment(costume, Main.GameManager.player.shield, "_Shield", "Shield");
	}

	public void SetCharacterWeapon(CostumeLwf costume)
	{
		SetEquipment(costume, Main.GameManager.player.weapon, "_Weapon", "Weapon");
	}

	public void SetCharacterSuite(CostumeLwf costume)
	{
		EquipmentInventory suite = Main.GameManager.player.suite;
		// Resolved once and shared by all six suite parts.
		AssetBundleBeans bundle = costume.bundle ?? GetBundle(costume, suite.assetBundlePathID);
		for (int i = 0; i < SUITE_PARTS.GetLength(0); i++)
		{
			SetPart(costume, costume.itemName ?? suite.path, SUITE_PARTS[i, 0], SUITE_PARTS[i, 1], bundle);
		}
	}

	public void DisableHelm(CostumeLwf costume)
	{
		SetTexture(costume, "Helm", null);
	}

	public void DisableShield(CostumeLwf costume)
	{
		SetTexture(costume, "Shield", null);
	}

	public void DisableWeapon(CostumeLwf costume)
	{
		SetTexture(costume, "Weapon", null);
	}

	private void SetEquipment(CostumeLwf costume, EquipmentInventory equipment, string suffix, string partName)
	{
		AssetBundleBeans bundle = costume.bundle ?? GetBundle(costume, equipment.assetBundlePathID);
		SetPart(costume, costume.itemName ?? equipment.path, suffix, partName, bundle);
	}

	private static AssetBundleBeans GetBundle(CostumeLwf costume, int assetBundleID)
	{
		return costume.bundle ?? Main.AssetBundleManager.modelContainer.GetAssetBundleByID(assetBundleID);
	}

	private void SetPart(CostumeLwf costume, string itemName, string suffix, string partName, AssetBundleBeans bundle)
	{
		// The texture name is the item name plus the suffix; e.g. "Sword01" with "_Weapon" asks
		// for "Sword01_Weapon" for the costume's gender.
		Texture2D texture = MonoInstance<SpriteSheetUtil>.Instance.GetEquipmentTextureFromAssetBundles(itemName + suffix, (AssetBundleBeans)bundle.Clone(), costume.gender);
		SetTexture(costume, partName, texture);
	}

	// The part's texture in the cache of LWF's renderer, named after the character's texture path (e.g. "character_male/Mesh/Helm").
	private static void SetTexture(CostumeLwf costume, string partName, Texture2D texture)
	{
		// E.g. a Female costume without texturePathName gives "LWF/character_female/Mesh/".
		// Dropping the "LWF/" prefix then gives the key "character_female/Mesh/Helm".
		string texturePath = costume.texturePathName ?? "LWF/character_" + costume.gender.ToString().ToLower() + "/Mesh/";
		string key = (texturePath.StartsWith("LWF/") ? texturePath.Substring(4) : texturePath) + partName;
		UnityRenderer.CacheItem<UnityRenderer.TextureContext> cacheItem;
		// If the key has no entry yet, one is added, so the texture is stored either way.
		if (!UnityRenderer.ResourceCache.SharedInstance().textureCache.TryGetValue(key, out cacheItem))
		{
			cacheItem = new UnityRenderer.CacheItem<UnityRenderer.TextureContext>();
			UnityRenderer.ResourceCache.SharedInstance().textureCache[key] = cacheItem;
		}
		// A null texture here clears the part; this is what the Disable methods rely on.
		cacheItem.Entity().material.mainTexture = texture;
	}
}
