/*
 * Holds a title and a reward list that a purchase offer can point to as its bundle contents.
 */
using System.Collections.Generic;
using UnityEngine;

public class InAppPurchasePackageObject {
	public string title;
	public List<Reward> rewardList;

	public InAppPurchasePackageObject(string title, List<Reward> rewardList) {
		this.title = title;
		this.rewardList = rewardList;
	}
}
