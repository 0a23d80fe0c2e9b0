/*
 * Shows the player's character on a pre-play screen, using an LWF animation loaded from the model
 * asset bundle. Start installs loaders that read animation bytes and textures from that bundle,
 * initialises the character behind other sprites and starts a mini loading indicator. Once the LWF
 * loads, the linkage movie is attached. Its onload_complete handler then dresses the character in
 * the player's costume pieces, stops the loader and moves the character forward in idle pose.
 */
using UnityEngine;
using LWF;

public class PrePlayerDisplayCharacter : DisplayCharacter
{
	public MiniLoading miniLoadObj;
	private void Start ()
	{
		AssetBundle bundle = Main.AssetBundleManager.modelContainer.GetAssetBundleByID (ModelManager.eBundle_Type.Model).www.assetBundle;
		// The loaders map an asset name to its path in the bundle; for example, the name idle
		// loads assets/assetbundles/assetdata/idle.bytes and idle.png.
		LWFObject.SetLoader (delegate(string name) { 
			return bundle.LoadAsset<TextAsset> ("assets/assetbundles/assetdata/" + name + ".bytes").bytes;
		}
		, delegate(string name) {
			return bundle.LoadAsset<Texture2D> ("assets/assetbundles/assetdata/" + name + ".png");
		}, null);
		Init (Main.GameManager.player.playerLinkageName, Main.GameManager.player.playerPathByte, Main.GameManager.player.playerPathTexture);
		this.StepBack ();
		miniLoadObj.StartLoad();
	}

	public void StepBack() {
		this.sortingLayerName = "Default";
		// Order -5 in the Default layer draws the character beneath anything with a higher order,
		// including the order 1 that StepFront sets.
		this.sortingOrder = -5;
	}

	public void StepFront() {
		this.sortingLayerName = "Default";
		this.sortingOrder = 1;
	}

	protected override void OnloadComplete(LWFObject lwfObj)
	{
		if (lwf.IsNotNull()) {
			// The instance name appends the current attached-movie count to stay unique; for
			// example, linkage hero with two movies already attached becomes hero2.
			LWF.Movie movieTest = lwf.rootMovie.AttachMovie (linkage_name, linkage_name + attached_movies.Count.ToString());

			if (movieTest.IsNotNull() ) {
				attached_movies.Add(movieTest);
				// Costumes are applied only after the attached movie reports onload_complete.
				lwf.AddEventHandler("onload_complete", DoSetCharacter);
			}
			
			SetDefult();
		}
	}
	
	public void DoSetCharacter(LWF.Movie movie, LWF.Button button) {
		MonoInstance<LWFPlayerManageUtil>.Instance.SetCharacterHelm (new HelmCostumeLwf { player = this.gameObject, gender=Main.GameManager.player.gender});
		MonoInstance<LWFPlayerManageUtil>.Instance.SetCharacterShield (new CostumeLwf{player = this.gameObject, gender=Main.GameManager.player.gender});
		MonoInstance<LWFPlayerManageUtil>.Instance.SetCharacterWeapon (new CostumeLwf{player = this.gameObject, gender=Main.GameManager.player.gender});
		MonoInstance<LWFPlayerManageUtil>.Instance.SetCharacterEye (new CostumeLwf{player = this.gameObject, gender=Main.GameManager.player.gender});
		MonoInstance<LWFPlayerManageUtil>.Instance.SetCharacterMouth (new CostumeLwf{player = this.gameObject, gender=Main.GameManager.player.gender});
		MonoInstance<LWFPlayerManageUtil>.Instance.SetCharacterSuite (new CostumeLwf{player = this.gameObject, gender=Main.GameManager.player.gender});
		miniLoadObj.StopLoad();
		StepFront();
		SetIdle ();
	}
}
