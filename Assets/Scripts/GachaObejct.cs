/*
 * Pairs a Type (Magic, Gold or Pet) with the ItemInventory entry it refers to.
 */
using UnityEngine;

public class GachaObejct
{
	public Type type;
	public ItemInventory item;

	public enum Type
	{
		Magic,
		Gold,
		Pet
	}
}
