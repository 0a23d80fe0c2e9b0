/*
 * A data record for one purchasable offer: store identifier, amounts, price, currency type, icon
 * and an optional reward package, with a copy method.
 */
using System;
using UnityEngine;

public class InAppPurchaseObject : System.ICloneable {

	public enum PurchaseType {
		Coin,
		Diamond,
		Energy
	}
	
	public int id;
	public string storeId; 
	/// <summary>
	/// The constructor does not set the title, so it stays empty unless assigned afterwards.
	/// </summary>
	public string title = string.Empty;
	public int value;
	public int totalValue;
	public int bonusValue;
	public float price;
	public string description;
	public PurchaseType type;
	public string icon;
	public InAppPurchasePackageObject package;

	public InAppPurchaseObject(int id, string storeId, int value, int totalValue, int bonusValue, float price, string description, PurchaseType type, string icon, InAppPurchasePackageObject package = null) {
		this.id = id;
		this.storeId = storeId;
		this.value = value;
		this.totalValue = totalValue;
		this.bonusValue = bonusValue;
		this.price = price;
		this.description = description;
		this.type = type;
		this.icon = icon;
		this.package = package;
	}

	public object Clone() {
		// MemberwiseClone makes a shallow copy, so the copy shares the same package object and
		// reward list.
		return (InAppPurchaseObject)this.MemberwiseClone();
	}
}
