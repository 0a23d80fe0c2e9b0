/// <summary>
/// Holds a single diamond value, fixed at construction by a private setter.
/// </summary>
public class SecretShopUnlockData
{    
    public int diamond { get; private set; }

    public SecretShopUnlockData (int diamond)
    {
        this.diamond = diamond;
    }
}
