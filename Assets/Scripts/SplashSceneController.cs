/*
 * Shows two logos in turn behind a fader, then changes to the Login scene. Awake registers local
 * notifications, loads fonts and shows the version. Start runs as a coroutine of timed waits and
 * alpha tweens on the fader. The switch to Login comes after about 10.2 seconds: 3 + 3 + 0.3 + 0.3
 * + 3 + 0.3 + 0.3.
 */
using System.Collections;
using UnityEngine;

public class SplashSceneController : SceneInstance<SplashSceneController>
{
	[SerializeField]
	private GameObject jallalixLogo;

	[SerializeField]
	private GameObject jalnoRexLogo;

	[SerializeField]
	private GameObject fader;

	[SerializeField]
	private GameObject versionLabel;

	[SerializeField]
	private AudioClip jalnorexSound;

	protected override void Awake()
	{
		base.Awake();
		Main.LocalnotificationManager.RegisterNoti();
		LocalizeUtils.LoadFont();
		versionLabel.GetComponent<UILabel>().text = Main.GameManager.GetBundleVersion();
	}

	private IEnumerator Start()
	{
		base.Start();
		yield return new WaitForSeconds(3f);
		// A zero duration sets the fader's alpha to 1 at once, covering the first logo swap.
		TweenAlpha.Begin(fader, 0f, 1f);
		// A new AudioSource is added to the sound object each time this coroutine runs.
		AudioSource audioMatchSource = MonoInstance<SceneSoundUtil>.Instance.gameObject.AddComponent<AudioSource>();
		audioMatchSource.PlayOneShot(jalnorexSound);
		jalnoRexLogo.SetActive(true);
		jallalixLogo.SetActive(false);
		TweenAlpha.Begin(fader, 0.3f, 0f);
		yield return new WaitForSeconds(3f);
		TweenAlpha.Begin(fader, 0.3f, 1f);
		yield return new WaitForSeconds(0.3f);
		// The fader is already at alpha 1 here, so this tween leaves it covering while the logo is
		// hidden.
		TweenAlpha.Begin(fader, 0.3f, 1f);
		jalnoRexLogo.SetActive(false);
		yield return new WaitForSeconds(0.3f);
		jallalixLogo.SetActive(true);
		TweenAlpha.Begin(fader, 0.3f, 0f);
		yield return new WaitForSeconds(3f);
		TweenAlpha.Begin(fader, 0.3f, 1f);
		yield return new WaitForSeconds(0.3f);
		TweenAlpha.Begin(fader, 0.3f, 1f);
		jallalixLogo.SetActive(false);
		yield return new WaitForSeconds(0.3f);
		TweenAlpha.Begin(fader, 0.3f, 0f);
		// The scene changes as the final fade-out starts, without waiting for that 0.3-second
		// tween.
		Main.GameManager.ChangeScene(GameManager.Scene.Login);
	}
}
