/*
 * Builds a PlayerEnergy from a member JSON object's energy count and energy time stamp, parsing
 * the stamp string with DateTimeUtils.SafetyParse. Any exception is rethrown to the caller.
 */
using System;
using UnityEngine;

public static class PlayerEnergyDataParser
{
    public static PlayerEnergy GetPlayerEnergy(JSONObject memberJson)
    {
        try
        {
            var energy = memberJson["energy"].GetInteger();
            var energyTimeStampStr = memberJson["energyTimeStamp"].GetAsString(true); //A string use for DateTime parse.
            var energyTimeStamp = DateTimeUtils.SafetyParse(energyTimeStampStr);

            var playerEnergy = new PlayerEnergy(energy, energyTimeStamp);
            return playerEnergy;
        }
        catch (Exception ex)
        {
			throw ex;
        }
    }
}
