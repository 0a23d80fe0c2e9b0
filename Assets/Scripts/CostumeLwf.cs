/*
 * Costume data: player object, bundle, item and texture names, gender; the helm subclass adds hair
 * fields, and Clone copies shallowly.
 */
using System;
using UnityEngine;

public class CostumeLwf : ICloneable {
	public GameObject player;
	public AssetBundleBeans bundle;
	public string itemName;
	public string texturePathName;
	public Gender gender;

	public object Clone() {
		return MemberwiseClone();
	}
}

public class HelmCostumeLwf : CostumeLwf {
	public string hairName;
	public string hairStyle;
}
