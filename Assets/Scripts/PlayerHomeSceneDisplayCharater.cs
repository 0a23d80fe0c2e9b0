/*
 * Shows the player's LWF character on the home screen, loaded in Start from the player's linkage
 * name and asset paths. On load, it attaches the linkage movie. Once that movie fires
 * onload_complete, it applies helm, shield, weapon, eye, mouth and suit costumes for the player's
 * gender and starts the idle animation.
 */
using UnityEngine;

public class PlayerHomeSceneDisplayCharater : DisplayCharacter {

	void Start () {
		base.Init(Main.GameManager.player.playerLinkageName, Main.GameManager.player.playerPathByte, Main.GameManager.player.playerPathTexture);
	}

	protected override void OnloadComplete(LWFObject lwfObj) {
		if (lwf.IsNotNull()) {
			// Instance name is the linkage plus the current attached count; for example, the first
			// attach gets suffix "0" and the second gets "1".
			LWF.Movie m = lwf.rootMovie.AttachMovie(linkage_name, linkage_name + attached_movies.Count.ToString());
			if (m.IsNotNull()) {
				attached_movies.Add(m);
				lwf.AddEventHandler("onload_complete", SetFirstCustomize);
			}
			SetDefult();
		}
	}

	public void StepBack () {
		sortingLayerName = "Default";
		sortingOrder = -5;
	}

	public void StepFront () {
		sortingLayerName = "Default";
		// Order 3 draws the player above guardians at orders 1 and 2 but below the one at 4, the
		// orders SetCharacterFront gives them.
		sortingOrder = 3;
	}

	public void SetFirstCustomize(LWF.Movie movie, LWF.Button button) {
		MonoInstance<LWFPlayerManageUtil>.Instance.SetCharacterHelm(new HelmCostumeLwf{player = this.gameObject, gender = Main.GameManager.player.gender}.Clone() as HelmCostumeLwf);
		MonoInstance<LWFPlayerManageUtil>.Instance.SetCharacterShield (new CostumeLwf{player = this.gameObject, gender = Main.GameManager.player.gender}.Clone() as CostumeLwf);
		MonoInstance<LWFPlayerManageUtil>.Instance.SetCharacterWeapon (new CostumeLwf{player = this.gameObject, gender = Main.GameManager.player.gender}.Clone() as CostumeLwf);
		MonoInstance<LWFPlayerManageUtil>.Instance.SetCharacterEye (new CostumeLwf{player = this.gameObject, gender = Main.GameManager.player.gender}.Clone() as CostumeLwf);
		MonoInstance<LWFPlayerManageUtil>.Instance.SetCharacterMouth (new CostumeLwf{player = this.gameObject, gender = Main.GameManager.player.gender}.Clone() as CostumeLwf);
		MonoInstance<LWFPlayerManageUtil>.Instance.SetCharacterSuite(new CostumeLwf{player = this.gameObject, gender = Main.GameManager.player.gender}.Clone() as CostumeLwf);
		SetIdle();
	}
}
