/*
 * Dresses a character view from a User: Init starts a coroutine that waits for the end of the
 * frame, loads twelve textures from asset bundles and puts each on a named child as a sprite. Eye,
 * hair and mouth textures come from fixed bundle IDs and are always requested as Gender.Male,
 * while helm, weapon, shield and suite textures come from each item's own bundle ID with the
 * user's gender. Asset names are the item path or appearance value plus a part suffix, and the
 * hair name also includes the helm style. Every request receives a Clone of the bundle object.
 */
using UnityEngine;
using System.Collections;

public class UserEquipment : MonoBehaviour {


    private Texture2D faceTexture;
    private Texture2D helmTexture;
    private Texture2D hairTexture;
    private Texture2D headTexture;
    private Texture2D weaponTexture;
    private Texture2D shieldTexture;
    private Texture2D bodyUpTexture;
    private Texture2D bodyLowTexture;
    private Texture2D lArmTexture;
    private Texture2D lHandTexture;
    private Texture2D rArmTexture;
    private Texture2D rHandTexture;


    public void Init(User user)
    {
        StartCoroutine(Draw(user));
    }

    private IEnumerator Draw(User user)
    {
        yield return new WaitForEndOfFrame();

        // The helm style is part of the hair asset name, so changing the helm can select a
        // different hair texture.
        string style = user.helm.style.ToString();

        AssetBundleBeans bundle = Main.AssetBundleManager.modelContainer.GetAssetBundleByID(27);
        // faceTexture holds the "_Eye" asset and headTexture holds the "_Mouth" asset; they are
        // later applied to the "Face" and "Head" children.
        faceTexture = MonoInstance<SpriteSheetUtil>.Instance.GetEquipmentTextureFromAssetBundles(user.eye + "_Eye", (AssetBundleBeans)bundle.Clone(), Gender.Male);

        bundle = Main.AssetBundleManager.modelContainer.GetAssetBundleByID(28);
        hairTexture = MonoInstance<SpriteSheetUtil>.Instance.GetEquipmentTextureFromAssetBundles(user.hair + "_Hair_" + style, (AssetBundleBeans)bundle.Clone(), Gender.Male);

        bundle = Main.AssetBundleManager.modelContainer.GetAssetBundleByID(30);
        headTexture = MonoInstance<SpriteSheetUtil>.Instance.GetEquipmentTextureFromAssetBundles(user.mouth + "_Mouth", (AssetBundleBeans)bundle.Clone(), Gender.Male);

        bundle = Main.AssetBundleManager.modelContainer.GetAssetBundleByID(user.helm.assetBundlePathID);
        helmTexture = MonoInstance<SpriteSheetUtil>.Instance.GetEquipmentTextureFromAssetBundles
            (user.helm.path + "_Helm", (AssetBundleBeans)bundle.Clone(), user.gender);

        bundle = Main.AssetBundleManager.modelContainer.GetAssetBundleByID(user.weapon.assetBundlePathID);
        weaponTexture = MonoInstance<SpriteSheetUtil>.Instance.GetEquipmentTextureFromAssetBundles
            (user.weapon.path + "_Weapon", (AssetBundleBeans)bundle.Clone(), user.gender);

        bundle = Main.AssetBundleManager.modelContainer.GetAssetBundleByID(user.shield.assetBundlePathID);
        shieldTexture = MonoInstance<SpriteSheetUtil>.Instance.GetEquipmentTextureFromAssetBundles
            (user.shield.path + "_Shield", (AssetBundleBeans)bundle.Clone(), user.gender);

        // One suite bundle supplies six textures: upper and lower body and the top and bottom of
        // each arm.
        bundle = Main.AssetBundleManager.modelContainer.GetAssetBundleByID(user.suite.assetBundlePathID);
        bodyUpTexture = MonoInstance<SpriteSheetUtil>.Instance.GetEquipmentTextureFromAssetBundles
            (user.suite.path + "_Body", (AssetBundleBeans)bundle.Clone(), user.gender);
        bodyLowTexture = MonoInstance<SpriteSheetUtil>.Instance.GetEquipmentTextureFromAssetBundles
            (user.suite.path + "_LowBody", (AssetBundleBeans)bundle.Clone(), user.gender);
        lArmTexture = MonoInstance<SpriteSheetUtil>.Instance.GetEquipmentTextureFromAssetBundles
            (user.suite.path + "_L_Arm_Top", (AssetBundleBeans)bundle.Clone(), user.gender);
        lHandTexture = MonoInstance<SpriteSheetUtil>.Instance.GetEquipmentTextureFromAssetBundles
            (user.suite.path + "_L_Arm_Bottom", (AssetBundleBeans)bundle.Clone(), user.gender);
        rArmTexture = MonoInstance<SpriteSheetUtil>.Instance.GetEquipmentTextureFromAssetBundles
            (user.suite.path + "_R_Arm_Top", (AssetBundleBeans)bundle.Clone(), user.gender);
        rHandTexture = MonoInstance<SpriteSheetUtil>.Instance.GetEquipmentTextureFromAssetBundles
        (user.suite.path + "_R_Arm_Bottom", (AssetBundleBeans)bundle.Clone(), user.gender);

        // Child names here must match children under this object, because GeneratePart looks each
        // one up by name.
        GeneratePart(faceTexture, "Face");
        GeneratePart(hairTexture, "Hair");
        GeneratePart(headTexture, "Head");
        GeneratePart(helmTexture, "Helm");
        GeneratePart(weaponTexture, "Weapon");
        GeneratePart(shieldTexture, "Shield");

        GeneratePart(bodyUpTexture, "BodyUp");
        GeneratePart(bodyLowTexture, "BodyLow");
        GeneratePart(lArmTexture, "LArm");
        GeneratePart(lHandTexture, "LHand");
        GeneratePart(rArmTexture, "RArm");
        GeneratePart(rHandTexture, "RHand");
    }

    private void GeneratePart(Texture2D texture, string child)
    {
        // The sprite covers the whole texture with its pivot at the bottom-left (0,0) and 1 pixel
        // per unit.
        Rect rect = new Rect(0, 0, texture.width, texture.height);
        Sprite sprite = Sprite.Create(texture, rect, new Vector2(0, 0), 1);
        GameObject part = MonoSingleton<GameObjectUtil>.Instance.FindChildGameObject(gameObject, child);
        part.GetComponent<UI2DSprite>().sprite2D = sprite;
    }

}
