/*
 * Stores asset bundle metadata as a singleton in two forms: a dictionary by ID and a list of the
 * same values, which SetAssetBundleData keeps in step. ID lookup goes through the dictionary and
 * throws on a missing key, while lookups by name and by type scan the list. Clear swaps both for
 * empty collections, so later lookups find nothing instead of hitting null.
 */
using System.Collections.Generic;
using System.Linq;

public class AssetBundleModelContainer : Singleton<AssetBundleModelContainer> {

    public Dictionary<int, AssetBundleBeans> assetBundleDict { get; private set; }

    public List<AssetBundleBeans> assetBundleList;

    /////////////////////////////////////define////////////////////////////////////////////

    public AssetBundleModelContainer() {
        assetBundleDict = new Dictionary<int, AssetBundleBeans>();
    }

    /////////////////////////////////////methods///////////////////////////////////////////

    public AssetBundleBeans GetAssetBundleByID(int assetBundleID) {
        if (assetBundleDict.ContainsKey(assetBundleID)) {
            return assetBundleDict[assetBundleID];
        }
        throw new KeyNotFoundException("AssetBundleModelContainer.GetAssetBundleByID Not found key \"" + assetBundleID + "\" in assetBundleDict.");
    }

    public AssetBundleBeans GetAssetBundleByName(string name) {
        AssetBundleBeans bundle_result = null;
        // Matches name against each bundle's url. The scan does not stop early, so if urls repeat
        // the last match wins, and it returns null when nothing matches. assetBundleList stays
        // null until SetAssetBundleData or Clear has run.
        assetBundleList.ForEach(bundle => {
            if (bundle.url == name) {
                bundle_result = bundle;
            }
        });
        return bundle_result;
    }

    public List<AssetBundleBeans> GetAssetBundleByType(BundleType type) {
        List<AssetBundleBeans> bundle_list = new List<AssetBundleBeans>();
        // Builds a new list in stored order, which is empty when no bundle has the type.
        assetBundleList.ForEach(bundle => {
            if (bundle.type == type) {
                bundle_list.Add(bundle);
            }
        });
        return bundle_list;
    }

    public void Clear() {
        this.assetBundleDict = new Dictionary<int, AssetBundleBeans>();
        assetBundleList = new List<AssetBundleBeans>();
    }

    public void SetAssetBundleData(Dictionary<int, AssetBundleBeans> assetBundleDict) {
        this.assetBundleDict = assetBundleDict;
        assetBundleList = this.assetBundleDict.Values.ToList();
    }
}
