/*
 * Runs a clock loop for the object's whole life, reading TimeManager.Now every half second. When
 * the seconds value differs from the last stored one, it passes that time to each of the gacha,
 * travel and secret delegates that is set. Listeners such as ShopController assign these
 * delegates, and with the 0.5 s poll each fires about once per second.
 */
using System;
using System.Collections;
using UnityEngine;

public class ShopTimeManager : MonoInstance<ShopTimeManager>
{
    private DateTime currentTime;
    public UpdateGachaTime updateGachaTime;
    public UpdateTravelVungleTime updateTravelTime;
    public UpdateSecretVungleTime updateSecretTime;

    public delegate void UpdateGachaTime(DateTime time);

    public delegate void UpdateSecretVungleTime(DateTime time);

    public delegate void UpdateTravelVungleTime(DateTime time);

    private IEnumerator Start()
    {
        while (true)
        {
            var tempTime    =   TimeManager.Now;
            if (this.currentTime.Second != tempTime.Second)
            {
                this.currentTime        =   tempTime;
                if (updateGachaTime.IsNotNull())
                {
                    updateGachaTime(this.currentTime);
                }

                if (updateTravelTime.IsNotNull())
                {
                    updateTravelTime(this.currentTime);
                }

                if (updateSecretTime.IsNotNull())
                {
                    updateSecretTime(this.currentTime);
                }
            }

            yield return new WaitForSeconds(0.5f);
        }
    }
}
