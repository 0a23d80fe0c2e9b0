/*
 * Drives a set of LWF movies as one character. Each state method jumps every movie in
 * attached_movies to a named label and plays it, and pause and resume stop or play them all.
 * Running also changes the scene's ground speed through GamePlayController. The virtual methods
 * with empty bodies are hooks for subclasses. The methods taking an LWF.Movie and an LWF.Button
 * have the shape of an LWF event handler, so they can be registered as animation events; most of
 * them only play one sound effect through Main.SoundManager.
 */
using UnityEngine;
using System.Collections.Generic;

public class Character : LWFObject , ICharacter{

    [HideInInspector]
    public bool isRun = false;
	[HideInInspector]
	public bool isForward = false;
	
	[HideInInspector]
	public Vector3 startPosition;
	[HideInInspector]
	public Vector3 goingToPosition;

    protected string monster_name = string.Empty;
    protected string linkage_name = "character";

    /// <summary>
    /// Starts empty, and every state, pause and resume method loops over it, so until movies are
    /// added those calls do nothing.
    /// </summary>
    protected List<LWF.Movie> attached_movies = new List<LWF.Movie>(); // called in game

    /*-----------------------------------------------------------------------------------------------------------*/

    public void SetPauseGame(){
        // Stop and Play do not change each movie's label, so resume continues whatever state was
        // showing.
        foreach(var movie in attached_movies){
            movie.Stop();
        }
    }

    public void SetResumeGame(){
        foreach(var movie in attached_movies){
            movie.Play();
        }
    }

    /// <summary>
    /// Only switches the ground speed: 3 when moving forward, 1 otherwise. The parameter hides the
    /// field, so the field is set through this. It does not touch isRun or the animations.
    /// </summary>
    public void SetRunTo(bool isForward){
		this.isForward = isForward;
		if (this.isForward){
			MonoInstance<GamePlayController>.Instance.manageScence.groundSpeed = 3f;
		}
		else{
			MonoInstance<GamePlayController>.Instance.manageScence.groundSpeed = 1f;
		}
	}

    public virtual void SetDefult(){
        foreach(var movie in attached_movies){
            movie.GotoLabel("Defult_load");
            movie.Play();
        }
    }

    public virtual void SetIdle(){
        foreach(var movie in attached_movies){
            movie.GotoLabel("Idle");
            movie.Play();
        }
    }

    public virtual void SetRun(){
        // Sets isRun and the forward speed before the movies change, so the ground is already at
        // speed 3 when the Run label starts.
        isRun = true;
		SetRunTo(true);
        foreach(var movie in attached_movies){
            movie.GotoLabel("Run");
            movie.Play();
        }
    }

    public void SetHurt(){
        foreach(var movie in attached_movies){
            movie.GotoLabel("Damage");
            movie.Play();
        }
    }

    public void SetDeath(){
        foreach(var movie in attached_movies){
            movie.GotoLabel("Death");
            movie.Play();
        }
    }

    public virtual void SetSkill(string labelName){
        foreach(var movie in attached_movies){
            // Both sound effects play inside the loop, so they repeat once per attached movie: two
            // movies give four sounds, and an empty list gives none.
            Debug.Log("IN");
            Main.SoundManager.PlaySFXFromEnum(SoundManager.SfxName.PlayerGrunt1);
            Main.SoundManager.PlaySFXFromEnum(SoundManager.SfxName.SkillCharge);
            movie.GotoLabel(labelName);
            movie.Play();
        }
    }

    /*-----------------------------------------------------------------------------------------------------------*/
	////  Callback;  ////
	// serve "touch_point" (to touch monster)
	public void HurtAnimation(){
		// Same effect as SetHurt: plays the Damage label on every movie.
		SetHurt();
	}

	//serve "Death_end_point" (Death animation End)
    public void DeathAnimation(){
        SetDeath();
	}


    /*-----------------------------------------------------------------------------------------------------------*/

    public virtual void load_callback (LWFObject lwfobject) {

    }

    /// <summary>
    /// From here on the hooks have empty bodies, so calling them on a plain Character does nothing
    /// until a subclass overrides them.
    /// </summary>
    public virtual void Death(){

    }

    public virtual void Attack(){

    }

    public virtual void Hurt(){

    }

	public virtual void AttackAnimation(int number){

	}


    /*-----------------------------------------------------------------------------------------------------------*/


    public virtual void HitMonsterCallBack(LWF.Movie movie, LWF.Button button){

    }

    public virtual void OnHurtCallBack(LWF.Movie movie, LWF.Button button){

    }

	public virtual void EndHurtCallBack(LWF.Movie movie, LWF.Button button){

	}

	public virtual void EndDeathCallBack(LWF.Movie movie, LWF.Button button){

	}

	public virtual void EndAttackCallback(LWF.Movie movie, LWF.Button button){

    }

	public virtual void SkillHitMonsterCallBack(LWF.Movie movie, LWF.Button button){

    }
	
	//sound callback

	public void SoundBtn1CallBack(LWF.Movie movie, LWF.Button button){
        // Each Sound...CallBack ignores its movie and button arguments and plays one fixed sound
        // effect, so it can be attached to any LWF event.
        Main.SoundManager.PlaySFXFromEnum(SoundManager.SfxName.Btn1);
    }

	public void SoundEfsSlash3CallBack(LWF.Movie movie, LWF.Button button){
        Main.SoundManager.PlaySFXFromEnum(SoundManager.SfxName.EFS_slash3);
    }

    public void SoundEfsExplosion1CallBack(LWF.Movie movie, LWF.Button button){
        Main.SoundManager.PlaySFXFromEnum(SoundManager.SfxName.EFS_explosion1);
    }

	public void SoundEfsExplosion2CallBack(LWF.Movie movie, LWF.Button button){
        Main.SoundManager.PlaySFXFromEnum(SoundManager.SfxName.EFS_explosion2);
    }

	public void SoundEfsExplosion3CallBack(LWF.Movie movie, LWF.Button button){
        Main.SoundManager.PlaySFXFromEnum(SoundManager.SfxName.EFS_explosion3);
    }

	public void SoundEfsCharge1CallBack(LWF.Movie movie, LWF.Button button){
        Main.SoundManager.PlaySFXFromEnum(SoundManager.SfxName.EFS_charge1);
    }

	public void SoundEfsCharge3CallBack(LWF.Movie movie, LWF.Button button){
        Main.SoundManager.PlaySFXFromEnum(SoundManager.SfxName.EFS_charge3);
    }

	public void SoundEfsSpeedCallBack(LWF.Movie movie, LWF.Button button){
        Main.SoundManager.PlaySFXFromEnum(SoundManager.SfxName.EFS_speed);
    }

	public void SoundEfsBoom1CallBack(LWF.Movie movie, LWF.Button button){
        Main.SoundManager.PlaySFXFromEnum(SoundManager.SfxName.EFS_boom1);
    }

	public void SoundEfsBoom2CallBack(LWF.Movie movie, LWF.Button button){
        Main.SoundManager.PlaySFXFromEnum(SoundManager.SfxName.EFS_boom2);
    }

	public void SoundEfsLightShotCallBack(LWF.Movie movie, LWF.Button button){
        Main.SoundManager.PlaySFXFromEnum(SoundManager.SfxName.EFS_light_shot);
    }

	public void SoundEfs8x3CallBack(LWF.Movie movie, LWF.Button button){
        // This name does not follow the sound: it plays AttackSound2. The 5x4, 6x4, 7x2 and 3
        // variants below likewise play GemDestroy2, PlayerGrunt4, PlayerHurt1 and LevelupSound.
        Main.SoundManager.PlaySFXFromEnum(SoundManager.SfxName.AttackSound2);
    }

	public void SoundEfs5x4CallBack(LWF.Movie movie, LWF.Button button){
        Main.SoundManager.PlaySFXFromEnum(SoundManager.SfxName.GemDestroy2);
    }

	public void SoundEfsSpark1CallBack(LWF.Movie movie, LWF.Button button){
        Main.SoundManager.PlaySFXFromEnum(SoundManager.SfxName.EFS_spark1);
    }

	public void SoundEfsDash1CallBack(LWF.Movie movie, LWF.Button button){
        Main.SoundManager.PlaySFXFromEnum(SoundManager.SfxName.EFS_dash1);
    }

	public void SoundEfsFire1CallBack(LWF.Movie movie, LWF.Button button){
        Main.SoundManager.PlaySFXFromEnum(SoundManager.SfxName.EFS_fire1);
    }

	public void SoundEfsFire2CallBack(LWF.Movie movie, LWF.Button button){
        Main.SoundManager.PlaySFXFromEnum(SoundManager.SfxName.EFS_fire2);
    }

	public void SoundEfsImpact2CallBack(LWF.Movie movie, LWF.Button button){
        Main.SoundManager.PlaySFXFromEnum(SoundManager.SfxName.EFS_impact2);
    }

	public void SoundEfsWeapon1CallBack(LWF.Movie movie, LWF.Button button){
        Main.SoundManager.PlaySFXFromEnum(SoundManager.SfxName.EFS_weapon1);
    }

	public void SoundEfsThunder2CallBack(LWF.Movie movie, LWF.Button button){
        Main.SoundManager.PlaySFXFromEnum(SoundManager.SfxName.EFS_thunder2);
    }

	public void SoundEfs6x4CallBack(LWF.Movie movie, LWF.Button button){
        Main.SoundManager.PlaySFXFromEnum(SoundManager.SfxName.PlayerGrunt4);
    }

	public void SoundEfs7x2CallBack(LWF.Movie movie, LWF.Button button){
        Main.SoundManager.PlaySFXFromEnum(SoundManager.SfxName.PlayerHurt1);
    }

	public void SoundEfs3CallBack(LWF.Movie movie, LWF.Button button){
        Main.SoundManager.PlaySFXFromEnum(SoundManager.SfxName.LevelupSound);
    }

}
