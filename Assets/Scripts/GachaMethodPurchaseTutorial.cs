/*
 * Targets member.gacha.purchase.tutorial, otherwise behaving exactly like the gacha purchase.
 */
using UnityEngine;

public class GachaMethodPurchaseTutorial : GachaMethodPurchase
{
    public override string methodName {
        get{ return base.methodName + ".tutorial"; }
    }
}
