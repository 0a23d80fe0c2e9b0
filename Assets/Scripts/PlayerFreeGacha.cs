/*
 * Keeps one timestamp each for the Magic and Gold gacha types, both starting at DateTime.MinValue.
 * Reads and writes select the field by GachaType, but the two methods treat the remaining types
 * differently.
 */
using System;

public class PlayerFreeGacha {
    
    private DateTime magicTimeStamp;
    private DateTime goldTimeStamp;

    public PlayerFreeGacha()
    {
    }

    /// <summary>
    /// Only Magic and Gold return a value; Guardian, Mystic and any other value throw
    /// ArgumentOutOfRangeException.
    /// </summary>
    public DateTime GetTimeStamp(GachaType type)
    {
        switch (type) {
        case GachaType.Magic:
            return magicTimeStamp;
        case GachaType.Gold:
            return goldTimeStamp;
        case GachaType.Guardian:
            throw new ArgumentOutOfRangeException("GACHA GETTIMESTAMP TYPE OUT OF RANGE  AT :: " + type);
        case GachaType.Mystic:
            throw new ArgumentOutOfRangeException("GACHA GETTIMESTAMP TYPE OUT OF RANGE  AT :: " + type);
        default:
            throw new ArgumentOutOfRangeException("GACHA GETTIMESTAMP TYPE OUT OF RANGE  AT :: " + type);
        }
    }

    /// <summary>
    /// Guardian and Mystic are accepted and ignored, so a later GetTimeStamp for them still throws;
    /// only values outside the named cases throw here.
    /// </summary>
    public void SetTimeStamp(GachaType type, DateTime timeStamp)
    {
        switch (type) {
        case GachaType.Magic:
            magicTimeStamp = timeStamp;
            break;
        case GachaType.Gold:
            goldTimeStamp = timeStamp;
            break;
        case GachaType.Guardian:
            break;
        case GachaType.Mystic:
            break;
        default:
            throw new ArgumentOutOfRangeException("GACHA SETTIMESTAMP TYPE OUT OF RANGE  AT :: " + type);
        }
    }
}
