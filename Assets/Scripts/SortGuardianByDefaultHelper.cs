/*
 * Orders guardians for the default list. Those at level 1 or above come first, by stars
 * descending, then level descending, then element in the order Normal, Fire, Ground, Electric,
 * Water, then refID ascending. Level-0 guardians follow, sorted by soul descending.
 */
using System.Collections;
using System.Collections.Generic;

public class SortGuardianByDefaultHelper : IComparer<Guardians>
{
	enum Element
    {
        Normal,
        Fire,
        Ground,
        Electric,
        Water
    }

    public int Compare(Guardians ga, Guardians gb)
    {
        string _e1 = ga.element.ToString();
        string _e2 = gb.element.ToString();

        // Enum.Parse throws ArgumentException if the element name is not one of these five.
        Element a = (Element) System.Enum.Parse(typeof(Element), _e1);

        Element b = (Element) System.Enum.Parse(typeof(Element), _e2);

        int returnValue = 0;

        if(gb.level >=1 && ga.level >= 1){
            returnValue = gb.star - ga.star;
            if(returnValue == 0){
                returnValue = gb.level - ga.level;
            }
            if (returnValue == 0)
            {
                returnValue = a - b;
            }
            if (returnValue == 0)
            {
                returnValue = ga.refID - gb.refID;
            }
        }
        else if(gb.level < 1 && ga.level < 1){
            returnValue = gb.soul - ga.soul;
        }
        else{
            // Mixed case: with ga at level 3 and gb at level 0 the result is -3, so the levelled
            // guardian sorts first.
            returnValue = gb.level - ga.level;
        }

        return returnValue;
    }
    
    
}
