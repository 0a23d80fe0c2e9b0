/*
 * Loads the friend's character movie the first time it is used, from the player asset bundle and
 * the friend's gender, and then plays a dash at sorting order 100. LWF events drive the rest in
 * order. end_of_dash calls FriendUsingSkill, hit_monster calls FriendSkillActive, and end_of_skill
 * sends the friend behind the scene and steps the hero back in. GamePlayController's
 * isOnFriendAnimation stays true over that whole span.
 */
using LWF;
using UnityEngine;

// The friend brought into the battle: steps in for the hero, casts the friend's skill once and leaves.
public class FriendCharacter : Character {
	public const int SKILL_SORT_LAYER = 100;
	public const int HIDE_SORT_LAYER = -10;

	[HideInInspector] public FriendSkill friendSkill;

	private bool isLoaded = false;

	public void UsingFriend() {
		// Stays true until EndSkillCallBack clears it.
		GamePlayController.Instance.isOnFriendAnimation = true;
		friendSkill = base.gameObject.GetComponent<FriendSkill>();
		// After the first load the movie is already attached, so only the dash plays again.
		if (isLoaded) {
			SetMoveIn();
		} else {
			LoadFriend();
		}
	}

	private void LoadFriend() {
		string genderName = GamePlayController.Instance.playerAttribute.friend.gender.ToString().ToLower();
		AssetBundle bundle = Main.AssetBundleManager.modelContainer.GetAssetBundleByID(AssetBundleName.PlayerAssetBundle).www.assetBundle;
		// Points the LWF loader at the bundle's .bytes and .png assets, so the data resolves to
		// assets/assetbundles/assetdata/Character/character_<gender>/character_<gender>.bytes.
		LWFObject.SetLoader((name) => bundle.LoadAsset<TextAsset>("assets/assetbundles/assetdata/" + name + ".bytes").bytes,
			(name) => bundle.LoadAsset<Texture2D>("assets/assetbundles/assetdata/" + name + ".png"), null);
		linkage_name = "character_" + genderName;
		Load("Character/character_" + genderName + "/character_" + genderName, "Character/character_" + genderName + "/", string.Empty, 0, 1, 0, null, null, true, false, null, load_callback);
	}

	public override void load_callback(LWFObject lwfobject) {
		if (lwf.IsNotNull()) {
			// attached_movies.Count makes the attached instance name distinct.
			Movie movie = lwf.rootMovie.AttachMovie(linkage_name, linkage_name + attached_movies.Count.ToString());
			if (movie.IsNotNull()) {
				attached_movies.Add(movie);
				lwf.AddEventHandler("end_of_dash", EndDashCallBack);
				lwf.AddEventHandler("hit_monster", HitMonsterCallBack);
				lwf.AddEventHandler("end_of_skill", EndSkillCallBack);
			}
		}
		// From here on, UsingFriend skips the load and goes straight to the dash.
		isLoaded = true;
		SetMoveIn();
	}

	private void SetMoveIn() {
		sortingOrder = SKILL_SORT_LAYER;
		foreach (Movie movie in attached_movies) {
			movie.GotoLabel("Move_dash");
			movie.Play();
		}
	}

	private void EndDashCallBack(Movie movie, LWF.Button button) {
		friendSkill.FriendUsingSkill();
	}

	public override void HitMonsterCallBack(Movie movie, LWF.Button button) {
		friendSkill.FriendSkillActive();
	}

	// The skill is over: the friend leaves and the hero comes back.
	private void EndSkillCallBack(Movie movie, LWF.Button button) {
		// The friend drops to HIDE_SORT_LAYER (-10), behind the scene, and the flag clears before
		// the hero steps back in.
		sortingOrder = HIDE_SORT_LAYER;
		GamePlayController.Instance.isOnFriendAnimation = false;
		GamePlayController.Instance.playerCharacterObj.StepIn();
	}
}
