using UnityEngine;
/// <summary>
/// Plain class, not a component. It builds the banner under the UI root at construction, then
/// scales it in, holds it, fades it out, destroys it, and finally raises the optional callback.
/// </summary>
public class AchievementBannerManager
{
    //banner show time and fade out time
    public const float SHOW_BANNER_TIME = 2;
    public const float FADE_OUT_TIME = 1;
	//banner gameObject
    public GameObject banner;
    //effect
    private LwfEffect efxGet;  

    /// <summary>
    /// The parameter "banner" hides the GameObject field of the same name, so this.banner is the
    /// spawned panel and banner is the achievement data. The callback is stored before anything
    /// else.
    /// </summary>
    public AchievementBannerManager(AchievementBanner banner, AnimateFinishDelegate callback = null)
    {
        animatedDelegate = callback;
        var achievementPanel = Resources.Load("Prefabs/AchievementUnlockPanel") as GameObject;
        // The panel is added to the scene here, before ShowBanner is called.
        this.banner = MonoSingleton<GameObjectUtil>.Instance.AddChild(MonoInstance<CameraUtil>.Instance.GetUIRoot(), achievementPanel);

        var image = MonoSingleton<GameObjectUtil>.Instance.FindChildGameObject(this.banner, "Image");
        var img = MonoSingleton<GameObjectUtil>.Instance.FindChildGameObject(image, "AchievementLwf");
        var efx = img.GetComponent<LwfEffect>();

        efxGet = efx;

        var title = MonoSingleton<GameObjectUtil>.Instance.FindChildGameObject(image, "Title");
        var label = title.GetComponent<UILabel>();
        // Builds the title as the localized name, then " Lv.", then the level, e.g. "<name> Lv.3".
        label.text = Localization.Get(banner.achievementName) + " Lv." + banner.level;
    }

    /// <summary>
    /// Shows the banner.
    /// </summary>
    /// <param name="isWait">Whether the banner fades out slowly.</param>
    public void ShowBanner(bool isWait)
    {  
        //show show banner animation loop with lwf
        efxGet.SetGetEffect();

        //use tween scale to sacle banner gradually
        var scaleTween = TweenScale.Begin(banner, 0.2f, Vector3.one);
        // Timing: 0.2 s scale-in, then SHOW_BANNER_TIME (2 s) for the alpha tween, then the fade.
        // That is 3.2 s in total when isWait is true, or 2.2 s when the fade time is 0.
        EventDelegate onTweenScaleFinnish = new EventDelegate(() =>
        {
            //banner show showTime ==> SHOW_BANNER_TIME
            var aT = TweenAlpha.Begin(banner, SHOW_BANNER_TIME, 1);
            //when banner show finish animation
            //the callback will be invoekd and fade out to hide like alpha 0
            //at same time when the banner fade out finish. 
            var finnishTime = isWait ? FADE_OUT_TIME : 0;
            EventDelegate onFinnish = new EventDelegate(() =>
            {
                //after alpha tween finnish destroy gameObject
                Destroy(finnishTime);
            });
            // TweenAlpha.Begin in Destroy reuses this same TweenAlpha component. Without oneShot,
            // this handler would fire again when the fade ends and call Destroy a second time.
            onFinnish.oneShot = true;
            aT.AddOnFinished(onFinnish);
        });
        // oneShot drops the handler after its first run, so a later tween begun on the same
        // component does not re-run it.
        onTweenScaleFinnish.oneShot = true;
        scaleTween.AddOnFinished(onTweenScaleFinnish);
    }

    /// <summary>
    /// Raises the show finnish event.
    /// when show animation finish will be invoke this function
    /// and destory gameObject banner.
    /// and after banner destroyed will invoke achievement callback.
    /// </summary>
    /// <param name="fadeTime">Fade out time.</param>
    private void Destroy(float fadeTime = 0){
        //fade out and hide 
        var tweenAlpha = TweenAlpha.Begin(banner, fadeTime, 0);
        EventDelegate onTweenAlphaFinish = new EventDelegate(() =>
        { 
            // The banner is gone before the callback runs. The callback runs only when one was
            // set.
            GameObject.Destroy(banner);
            if (animatedDelegate.IsNotNull())
            {
                animatedDelegate();
            }
        });
        onTweenAlphaFinish.oneShot = true;
        tweenAlpha.AddOnFinished(onTweenAlphaFinish);
    }


    //callback
    public delegate void AnimateFinishDelegate();
    /// <summary>
    /// Public and read only when the fade ends, so it can be replaced at any point before then.
    /// </summary>
    public AnimateFinishDelegate animatedDelegate;

}
