/*
 * Holds a gacha type and reference id on a scene object.
 */
using UnityEngine;
using RSG;

public class GachaThumb : MonoBehaviour
{
    public GachaType type;
    public int refId;
}
