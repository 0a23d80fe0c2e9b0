/*
 * Holds a selected deck index and one integer ID list per deck.
 */
using System.Collections.Generic;
public class GuardianSubmitData
{
    public int selectedGuardianDeckIndex;
    public List<List<int>> guardianDeckIDList;
}
