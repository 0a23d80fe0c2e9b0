/// <summary>
/// Mutable revive request holding the round number and a free-revive flag.
/// </summary>
public class StageReviveRequest
{
    public int round;
    public bool isVungleFreeRevive;
}
