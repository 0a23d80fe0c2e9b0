/*
 * Holds the coin, diamond and energy product lists parsed from the iap.data reply.
 */
using UnityEngine;
using System.Collections.Generic;

public class InAppDataResult
{
    public List<InAppPurchaseObject> coins;
    public List<InAppPurchaseObject> diamonds;
    public List<InAppPurchaseObject> energies;
}
