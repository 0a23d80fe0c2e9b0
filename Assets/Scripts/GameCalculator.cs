/*
 * Turns event multipliers into factors for rewards and costs; exp, drop rate and gold never fall
 * below 1.
 */
using UnityEngine;

public class GameCalculator
{
    public static float GetExpMultiplier()
    {
        return Mathf.Max(Singleton<EventContainer>.Instance.expMultiplier, 1f);
    }
    public static float GetEnergyMultipier()
    {
        // Values above 1 are cut to 1, and 0 or below becomes 1, so 0.5 stays 0.5 while both 2 and
        // 0 give 1.
        float x = Mathf.Clamp01(Singleton<EventContainer>.Instance.energyMultiplier);
        if (x == 0)
            x = 1f;
        return x;
    }

    public static float GetDropRateMultiplier()
    {
        return Mathf.Max(Singleton<EventContainer>.Instance.dropRateMultiplier, 1f);
    }


    public static float GetGoldMultiplier()
    {
        return Mathf.Max(Singleton<EventContainer>.Instance.goldMultiplier, 1f);
    }

    public static float GetGachaMultiplier()
    {
        // A discount of 0.2 gives 0.8, and the result is kept between 0 and 1.
        var result = 1f - Singleton<EventContainer>.Instance.gachaDiscount;
        return Mathf.Clamp01(result);
    }

    public static int GetCalculateCoin(int coin)
    {
        // The cast truncates, so 15 coins at 1.5 give 22.
        return (int) (coin * GetGoldMultiplier());
    }
}
