/*
 * Holds the parsed shop listing: travel and secret item lists, their refresh and free-refresh
 * times, and the player's diamonds.
 */
using System;
using System.Collections.Generic;

public class ShopDataResult
{
    public List<ShopTravelSecretData> travelData;
    public List<ShopTravelSecretData> secretData;
    public DateTime refreshTraveTimeStamp;
    public DateTime refreshSecretTimeStamp;
    public DateTime vungleTravelTimeStamp;
    public DateTime vungleSecretTimeStamp;
    public int playerDiamond;

    public ShopDataResult ()
    {
    }
}
