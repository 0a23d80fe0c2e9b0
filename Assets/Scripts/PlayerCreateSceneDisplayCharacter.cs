/*
 * Base class for the character shown in the player creation scene. A subclass's Init picks the
 * gender, which fixes the LWF resource and texture paths. When the LWF loads, OnloadComplete
 * attaches the character movie and registers SetFirstCustomize for onload_complete. On first load,
 * SetFirstCustomize applies the face parts chosen in CreaterCtrl for that gender, disables helm,
 * shield and weapon, and puts on the starter suit; later loads only reapply the face. Both paths
 * end by playing the creation idle label on every attached movie.
 */
using UnityEngine;
using System;


/// <summary>
/// キャラクター用クラス
/// </summary>
public abstract class PlayerCreateSceneDisplayCharacter : DisplayCharacter
{
	private int createCount;

	public abstract void Init ();

	/// <summary>
	/// 性別
	/// </summary>
	/// <value>The gender.</value>
	public Gender gender { get; set; }

	/// <summary>
	///Filename.
	/// </summary>
	/// <value>The string of the gender.</value>
	public string genderStr { get { return gender.ToString ().ToLower (); } }

	//lwfの取得先
	public string playerPathByte {
		// With Gender.Female, genderStr is "female", so this yields
		// Character/character_female/character_female; the other paths follow the same pattern.
		get{ return "Character/character_" + genderStr + "/character_" + genderStr; }
	}

	//テクスチャーの取得先
	public string playerPathTexture {
		get{ return "Character/character_" + genderStr + "/"; }
	}

	//キャラの名前
	public string playerLinkageName {
		get{ return "character_" + genderStr; }
	}

	public string texturePath {
		get { return "LWF/character_" + genderStr + "/Mesh/"; }
	}

	/// <summary>
	/// The is first load.
	/// </summary>
	public bool isFirstLoad = true;

	/// <summary>
	/// Init runs here so that gender, and with it every path above, is set. isFirstLoad is reset so
	/// the next customize applies the starter outfit.
	/// </summary>
	void Start ()
	{
		sortingLayerName = "Default";
		isFirstLoad = true;
		Init ();
	}
	/// <summary>
	/// アイドル状況セット
	/// </summary>
	public override void SetIdle ()
	{
		foreach (var item in attached_movies) {
			item.GotoLabel ("Idle_create_new");
			item.Play ();
		}
	}

	protected override void OnloadComplete (LWFObject lwfObj)
	{
		if (lwf.IsNotNull ()) {

			// The instance name appends the count of movies already attached, so the first attach
			// gets linkage_name followed by 0 and later ones stay distinct.
			var playerRoot = lwf.rootMovie.AttachMovie (linkage_name, linkage_name + attached_movies.Count.ToString (), -1);
			if (playerRoot.IsNotNull ()) {
				attached_movies.Add (playerRoot);                
                lwf.AddEventHandler("onload_complete", (movie, button) => SetFirstCustomize(movie, button));
			}
            SetDefult();
        }
	}


    public virtual void SetFirstCustomize (LWF.Movie movie, LWF.Button button)
	{
		CostumeLwf costume = new CostumeLwf ();
		costume.player = this.gameObject;
		costume.texturePathName = this.texturePath;
		costume.gender = this.gender;
		if (isFirstLoad) {
            createCount++;
			isFirstLoad = false;
			SetCharacterFace (costume);
			MonoInstance<LWFPlayerManageUtil>.Instance.DisableHelm (costume);
			MonoInstance<LWFPlayerManageUtil>.Instance.DisableShield (costume);
			MonoInstance<LWFPlayerManageUtil>.Instance.DisableWeapon (costume);
            costume.itemName = "Newbie";
            MonoInstance<LWFPlayerManageUtil>.Instance.SetCharacterSuite (costume);
		} else {	
			SetCharacterFace (costume);
			SetOrder (1);
		}

		MonoInstance<CreaterCtrl>.Instance.onChangeGender = false;
		SetIdle ();
	}

	private void SetCharacterFace (CostumeLwf costume)
	{
		CreateNewBeans bean;
        // Any gender other than Male reads the female bean from CreaterCtrl.
        bean = gender == Gender.Male ? MonoInstance<CreaterCtrl>.Instance.createMale : MonoInstance<CreaterCtrl>.Instance.createFemale;

        costume.itemName = bean.eye;
		MonoInstance<LWFPlayerManageUtil>.Instance.SetCharacterEye (costume);
		costume.itemName = bean.hair;
		MonoInstance<LWFPlayerManageUtil>.Instance.SetCharacterHair (costume);
		costume.itemName = bean.mouth;
		MonoInstance<LWFPlayerManageUtil>.Instance.SetCharacterMouth (costume);
	}
}
