/*
 * Holds one deck's guardian list and its grid index, and formats the first three slots as ids in
 * brackets, with 0 for an empty slot. For example, guardians with ids 5 and 7 around an empty
 * middle slot give "[5, 0, 7]", and a null list gives "[]".
 */
using UnityEngine;
using System.Collections.Generic;

public class GuardiansDeck
{
    const int amountOfGuardianInDeck = 3;
    public List<Guardians> guardiansList;
    public int deckIndex;


    public string GetGuardianDeckString()
    {
        string guardianDeckString = "[";
        if (guardiansList != null)
        {
            for (int i = 0; i < amountOfGuardianInDeck; i++)
            {
                if (i < guardiansList.Count)
                {
                    Guardians guardian = guardiansList[i];
                    if (guardian != null)
                    {
                        if (i > 0)
                            guardianDeckString += ", ";
                        guardianDeckString += guardian.id;
                    }
                    else
                    {
                        if (i > 0)
                            guardianDeckString += ", ";
                        guardianDeckString += "0";
                    }
                }
            }
        }
        guardianDeckString += "]";

        return guardianDeckString;
    }
}
