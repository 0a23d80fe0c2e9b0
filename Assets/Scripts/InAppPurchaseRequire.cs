/*
 * Form values for a purchase report; fields the caller does not set are sent as 0 or an empty
 * string.
 */
using UnityEngine;

public class InAppPurchaseRequire {
    public int inAppPurchaseID = 0;
    public int billingTypeID = 0;
    public string transactionID = string.Empty;
}
