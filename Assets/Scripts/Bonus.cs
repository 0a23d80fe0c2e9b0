/*
 * Base class for a treasure bonus: shared fields plus the kind each subclass reports. Clone makes
 * a shallow copy.
 */
using System;
using UnityEngine;

public abstract class Bonus : ICloneable
{
	public int id;
	public string name;
	public int chance;
	public int priority;
	public Color32 color;
	public bool isRariest;

	public abstract BonusTreasureType type { get; }

	public object Clone()
	{
		return MemberwiseClone();
	}
}
