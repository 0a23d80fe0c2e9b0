/*
 * Holds the decks to submit and formats them as one bracketed string.
 */
using System.Collections.Generic;

public class GuardianSubmitRequest
{
    public int selectedGuardianDeckIndex;
    public List<GuardiansDeck> guardiansDeckList;

    /// <summary>
    /// Joins each deck's own string with ", " inside brackets. For example, decks "A" and "B" give
    /// "[A, B]", and an empty list gives "[]".
    /// </summary>
    public string GetGuardianDeckAsString()
    {
        string guardianDeckString = "[";

        for (int i=0; i<guardiansDeckList.Count;i++)
        {
            if (i > 0)
            {
                guardianDeckString += ", ";
            }
            guardianDeckString += guardiansDeckList[i].GetGuardianDeckString();
        }

        guardianDeckString += "]";

        return guardianDeckString;
    }
}
