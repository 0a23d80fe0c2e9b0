/*
 * Loads the buff type table once, from a Resources text asset, when the singleton is constructed.
 */
using System.Linq;
using UnityEngine;

public class BuffModelContainer : Singleton<BuffModelContainer> {

    public const string BUFF_TYPE_DATA_PATH = "Data/BuffType";

    public BuffTypeData buffTypeData { get; set; }

    // The buffs' icons, Resources/Data/BuffType: [{"buffType", "path"}, ...].
    public BuffModelContainer() {
        // Each entry's integer buffType is cast to BuffType. A missing asset makes Resources.Load
        // return null, so construction throws.
        buffTypeData = new BuffTypeData(new JSONObject(Resources.Load<TextAsset>(BUFF_TYPE_DATA_PATH).text).GetJsonObjectList()
            .Select(buff => new BuffTypeModel { buffType = (BuffType)buff["buffType"].GetAsInteger(), path = buff["path"].GetAsString() }).ToList());
    }
}
