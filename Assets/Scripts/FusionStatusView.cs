/// <summary>
/// Fusion-screen role of an item (Normal, Require or Material) plus a stance flag starting true;
/// Clone copies shallowly.
/// </summary>
public class FusionStatusView : System.ICloneable
{
    public enum FusionType
    {
        Normal, Require, Material
    }
    public FusionType fusionType;

    private bool _stance = true;
    public bool stance
    {
        get { return _stance; }
        set { _stance = value; }
    }

    public object Clone()
    {
        return this.MemberwiseClone();
    }
}
