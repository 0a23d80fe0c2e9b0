using System;
using UnityEngine;

public class AssetBundleBeans : ICloneable
{
	public int id;
	public string url;
	public BundleType type;
	public WWW www;

	public object Clone()
	{
		// Shallow copy, so the clone shares the same www download.
		return MemberwiseClone();
	}
}
