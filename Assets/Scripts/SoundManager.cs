/*
 * Music plays on one looping AudioSource. Each sound effect gets its own AudioSource, made on
 * first use and cached by name. The on/off settings live in player prefs and are read on each
 * play, so a toggle takes effect at once. Music that is off is muted, not stopped. SoundUtilInit
 * must run on every scene change so the cache drops the old scene's sources.
 */
using System.Collections.Generic;
using UnityEngine;

// Music (kept across scenes) and sound effects (on the scene's SceneSoundUtil); Resources/Sounds/BGM|SFX/<name>.
public class SoundManager : MonoBehaviour
{
	public enum BgmName
	{
		SimpleBGM,
		GamePlayBGM,
		BossMusic
	}

	public enum SfxName
	{
		AttackSound1,
		AttackSound2,
		Btn1,
		EFS_WinBattle,
		EFS_boom1,
		EFS_boom2,
		EFS_charge1,
		EFS_charge3,
		EFS_dash1,
		EFS_explosion1,
		EFS_explosion2,
		EFS_explosion3,
		EFS_fire1,
		EFS_fire2,
		EFS_impact2,
		EFS_light_shot,
		EFS_slash3,
		EFS_spark1,
		EFS_speed,
		EFS_thunder2,
		EFS_weapon1,
		GemDestroy1,
		GemDestroy2,
		GemDestroy3,
		GemDestroy4,
		LevelupSound,
		LoserSound,
		MoveGem,
		PlayerGrunt1,
		PlayerGrunt4,
		PlayerHurt1,
		RollingGamble,
		SkillCharge
	}

	private AudioSource bgmSource;

	/// <summary>
	/// Entries may point at components destroyed with an old scene; GetSfxSource's null check
	/// catches those.
	/// </summary>
	private readonly Dictionary<SfxName, AudioSource> sfxSources = new Dictionary<SfxName, AudioSource>();

	public string sceneName { get; private set; }

	public bool isBgmEnabled
	{
		get { return PlayerPrefsUtil.GetBool(PGConstants.PREF_BGM_ACTIVE_KEY, true); }
	}

	public bool isSfxEnabled
	{
		get { return PlayerPrefsUtil.GetBool(PGConstants.PREF_SFX_ACTIVE_KEY, true); }
	}

	private void Awake()
	{
		bgmSource = gameObject.AddComponent<AudioSource>();
		bgmSource.loop = true;
		bgmSource.playOnAwake = false;
	}

	// A new scene: its sound effects start afresh on its SceneSoundUtil.
	public void SoundUtilInit(string sceneName)
	{
		this.sceneName = sceneName;
		sfxSources.Clear();
	}

	public void PlayBGMFromEnum(BgmName name)
	{
		// Asking for the track already playing does nothing, so scenes can call this on every load
		// without restarting the music. The clip's name equals the enum name because the clip was
		// loaded under that name.
		if (bgmSource.clip != null && bgmSource.clip.name == name.ToString() && bgmSource.isPlaying)
		{
			return;
		}
		bgmSource.clip = Resources.Load<AudioClip>("Sounds/BGM/" + name);
		// The track plays even when disabled, only muted, so enabling it later lets it be heard at
		// once.
		bgmSource.mute = !isBgmEnabled;
		bgmSource.Play();
	}

	public void PlaySplashSceenBGM(BgmName name)
	{
		// Clearing the clip defeats the same-track check, so the track restarts from its
		// beginning.
		bgmSource.Stop();
		bgmSource.clip = null;
		PlayBGMFromEnum(name);
	}

	public void StopBgmSound(BgmName name)
	{
		if (bgmSource.clip != null && bgmSource.clip.name == name.ToString())
		{
			bgmSource.Stop();
		}
	}

	public void EnableBgmSound(BgmName name)
	{
		PlayerPrefsUtil.SetBool(PGConstants.PREF_BGM_ACTIVE_KEY, true);
		PlayerPrefsUtil.Commit();
		PlayBGMFromEnum(name);
		// Unmutes after the call, because PlayBGMFromEnum may return early and leave an earlier
		// mute in place.
		bgmSource.mute = false;
	}

	public void DisableBgmSound()
	{
		PlayerPrefsUtil.SetBool(PGConstants.PREF_BGM_ACTIVE_KEY, false);
		PlayerPrefsUtil.Commit();
		bgmSource.mute = true;
	}

	public void EnableSfxSound()
	{
		PlayerPrefsUtil.SetBool(PGConstants.PREF_SFX_ACTIVE_KEY, true);
		PlayerPrefsUtil.Commit();
	}

	public void DisableSfxSound()
	{
		PlayerPrefsUtil.SetBool(PGConstants.PREF_SFX_ACTIVE_KEY, false);
		PlayerPrefsUtil.Commit();
		// Stops effects already sounding, loops included. New plays are blocked by the check in
		// PlaySFXFromEnum.
		foreach (AudioSource source in sfxSources.Values)
		{
			if (source != null)
			{
				source.Stop();
			}
		}
	}

	public void PlaySFXFromEnum(SfxName name, bool isLoop = false)
	{
		if (!isSfxEnabled)
		{
			return;
		}
		AudioSource source = GetSfxSource(name);
		// loop is set on every call because all plays of this effect share one source.
		source.loop = isLoop;
		if (isLoop)
		{
			source.Play();
		}
		else
		{
			// PlayOneShot lets repeats of one effect overlap instead of cutting each other off.
			source.PlayOneShot(source.clip);
		}
	}

	public void StopEfxSound(SfxName name)
	{
		// This goes through GetSfxSource, so stopping an effect never played adds a silent source.
		GetSfxSource(name).Stop();
	}

	public void SetEfxPitch(SfxName name, float pitch)
	{
		GetSfxSource(name).pitch = pitch;
	}

	/// <summary>
	/// Returns the cached source, or adds a new AudioSource to the SceneSoundUtil object and loads
	/// the effect's clip into it. A missing clip file leaves the clip null.
	/// </summary>
	private AudioSource GetSfxSource(SfxName name)
	{
		AudioSource source;
		if (!sfxSources.TryGetValue(name, out source) || source == null)
		{
			source = MonoInstance<SceneSoundUtil>.Instance.gameObject.AddComponent<AudioSource>();
			source.playOnAwake = false;
			source.clip = Resources.Load<AudioClip>("Sounds/SFX/" + name);
			sfxSources[name] = source;
		}
		return source;
	}
}
