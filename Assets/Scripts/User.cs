/*
 * User data record whose member ID, jalnorexUserID, name and level are held in the anti-cheat
 * library's ObscuredInt and ObscuredString types. baseLevelStatus looks up the PlayerLevel stats
 * for the current level on every read. Clone makes a shallow MemberwiseClone, so a clone shares
 * the skill model, inventories and equipment objects with the original.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;
using System;
 
public class User : AbstractThumbData, ICloneable
{//user data
    public ObscuredInt memberID;
    public ObscuredString jalnorexUserID;

    public ObscuredString name;
    public ObscuredInt level;

    public PlayerLevel baseLevelStatus
    {
        get
        {
            // Not cached: each read asks PlayerManager again using the current level.
            return Main.PlayerManager.GetPlayerLevelStatus(this.level);
        }
    }
    public string eye { get; set; }
    public string hair { get; set; }
    public string mouth { get; set; }

    #region skill 
    public PlayerSkillModel playerSkillModel; 
    #endregion

    #region inventory 

    public PlayerInventories inventories;
    public EquipmentInventory weapon;
    public EquipmentInventory shield;
    public EquipmentInventory helm;
    public EquipmentInventory suite;

    #endregion

    #region setter/getter

    public virtual Gender gender { get; set; }
    protected Gender _gender;
    #endregion

    #region clone
    public object Clone()
    {
        return this.MemberwiseClone();
    }
    #endregion

}
