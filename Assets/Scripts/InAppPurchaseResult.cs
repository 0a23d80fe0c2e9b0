/*
 * Member coin, diamond and energy totals, filled by the constructor in the order
 * InAppMethodPurchase reads them.
 */
using UnityEngine;

public class InAppPurchaseResult
{
    public int coins;
    public int diamonds;
    public int energies;
    public InAppPurchaseResult(int coins, int diamonds, int energies)
    {
        this.coins = coins;
        this.diamonds = diamonds;
        this.energies = energies;
    }
}
