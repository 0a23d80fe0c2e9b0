/*
 * Holds one new-item flag for each equipment kind plus one for garbage, with a combined check.
 */
using UnityEngine;

public class PlayerNotificationNewItem{
	
	public bool newWeapon;
	public bool newShield;
	public bool newSuit;
	public bool newHelm;
	public bool newGarbage;

    /// <summary>
    /// True when any of the four equipment flags is set; newGarbage is left out, so a new garbage
    /// item alone gives false.
    /// </summary>
    public bool newItem
    {
        get { return (this.newWeapon || this.newShield || this.newSuit || this.newHelm); }
    }

	public PlayerNotificationNewItem(bool newWeapon, bool newShield, bool newSuit, bool newHelm,bool newGarbage)
	{
		this.newWeapon = newWeapon;
		this.newShield = newShield;
		this.newSuit = newSuit;
		this.newHelm = newHelm;
		this.newGarbage = newGarbage;
	}

	public PlayerNotificationNewItem()
    {
    }
}
