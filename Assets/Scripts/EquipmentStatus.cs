/// <summary>
/// Plain stat holder with seven general values and four element values, and no behaviour.
/// </summary>
public class EquipmentStatus
{
    public int hp;
    public int atk;
    public int mg;
    public int guar;
    public int heal;
    public int coin;
    public int cri;

    public int fire;
    public int elec;
    public int water;
    public int ground;
}
