/*
 * Wraps a player skill model; clones share the same model object.
 */
using System;

public class SkillPlayerManageOnGame : ICloneable
{
    public PlayerSkillModel playerSkillModel;

    public object Clone()
    {
        var ss = (SkillPlayerManageOnGame)this.MemberwiseClone();
        return ss;
    }
}
