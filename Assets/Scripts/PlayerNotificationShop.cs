
/// <summary>
/// Holds free gold and free magic flags; freeShop is true when either is set.
/// </summary>
public class PlayerNotificationShop
{		
	public bool freeGold;
	public bool freeMagic;

    public bool freeShop
    {
        get { return this.freeGold || this.freeMagic; }
    }

	public PlayerNotificationShop()
	{
	}
}
