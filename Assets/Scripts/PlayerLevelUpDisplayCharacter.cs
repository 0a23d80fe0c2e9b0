/*
 * Shows the player's character on the level-up screen, loading its LWF animation from the player
 * asset bundle. Start shows a loading indicator, sends the character behind other sprites, points
 * the LWF loader at the bundle and starts loading. OnloadComplete attaches the character movie and
 * registers SetFirstCustomize for its load event. That handler dresses the character, stops the
 * indicator and brings the character to the front.
 */
using UnityEngine;

public class PlayerLevelUpDisplayCharacter : DisplayCharacter
{
    public MiniLoading miniLoading;

    #region  life cycle function
    // Use this for initialization
    void Start()
    {
        this.miniLoading.StartLoad();

        // The character stays behind on the Default layer until its costumes are applied.
        this.StepBack();

        AssetBundle bundle = Main.AssetBundleManager.modelContainer.GetAssetBundleByID(AssetBundleName.PlayerAssetBundle).www.assetBundle;

        // Both loaders map a name into the bundle's asset folder. For example, "hero" loads
        // "assets/assetbundles/assetdata/hero.bytes" for data and
        // "assets/assetbundles/assetdata/hero.png" for the texture.
        LWFObject.SetLoader(
            (string name) =>
            {
                byte[] ba = bundle.LoadAsset<TextAsset>("assets/assetbundles/assetdata/" + name + ".bytes").bytes;
                return ba;
            },
            (string name) =>
            {
                Texture2D texture = bundle.LoadAsset<Texture2D>("assets/assetbundles/assetdata/" + name + ".png");
                return texture;
            },
            null
        );

        this.Init(Main.GameManager.player.playerLinkageName, Main.GameManager.player.playerPathByte, Main.GameManager.player.playerPathTexture);
    }
    #endregion

    #region  StertUp
    protected override void OnloadComplete(LWFObject lwfObj)
    {
        if (lwf.IsNotNull())
        {
            // The attached instance is named by linkage plus the current count, so the first one
            // becomes linkage_name + "0".
            LWF.Movie move = lwf.rootMovie.AttachMovie(this.linkage_name, this.linkage_name + this.attached_movies.Count.ToString());
            if (move.IsNotNull())
            {
                this.attached_movies.Add(move);
                // The costume handler is registered only if attaching succeeded; SetDefult runs
                // either way.
                lwf.AddEventHandler("onload_complete", SetFirstCustomize);
            }
            SetDefult();
        }
    }
    #endregion

    #region  Step Setting
    /// <summary>
    /// Default layer at order -5 keeps the character behind; StepFront moves it to Foreground at
    /// order 3.
    /// </summary>
    public void StepBack()
    {
        this.sortingLayerName = "Default";
        this.sortingOrder = -5;
    }

    public void StepFront()
    {
        this.sortingLayerName = "Foreground";
        this.sortingOrder = 3;
    }
    #endregion

    #region Costume
    /// <summary>
    /// Applies helm, shield, weapon, eye, mouth and suite costumes for the player's gender to this
    /// object, then stops loading and shows the character idle in front.
    /// </summary>
    public void SetFirstCustomize(LWF.Movie movie, LWF.Button button)
    {
        LWFPlayerManageUtil.Instance.SetCharacterHelm(new HelmCostumeLwf()
        {
            player = this.gameObject,
            gender = Main.GameManager.player.gender,
        }
        );

        LWFPlayerManageUtil.Instance.SetCharacterShield(
            new CostumeLwf()
            {
                player = this.gameObject,
                gender = Main.GameManager.player.gender
            }
        );

        LWFPlayerManageUtil.Instance.SetCharacterWeapon(
            new CostumeLwf()
            {
                player = this.gameObject,
                gender = Main.GameManager.player.gender
            }
        );

        LWFPlayerManageUtil.Instance.SetCharacterEye(
            new CostumeLwf()
            {
                player = this.gameObject,
                gender = Main.GameManager.player.gender
            }
        );

        LWFPlayerManageUtil.Instance.SetCharacterMouth(
            new CostumeLwf()
            {
                player = this.gameObject,
                gender = Main.GameManager.player.gender
            }
        );

        LWFPlayerManageUtil.Instance.SetCharacterSuite(
            new CostumeLwf()
            {
                player = this.gameObject,
                gender = Main.GameManager.player.gender
            }
        );

        this.miniLoading.StopLoad();
        this.StepFront();
        this.SetIdle();
    }
    #endregion

}
