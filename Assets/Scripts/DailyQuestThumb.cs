/*
 * Declares a singleton component with a public init method and several private draw methods, all
 * of which have empty bodies.
 */
using UnityEngine;

public class DailyQuestThumb : MonoInstance<DailyQuestThumb>
{
    public void init ()
    {
    }

    void DrawEquipment ()
    {
    }


    void DrawGarbage ()
    {
    }


    void DrawGuardainSoul ()
    {
    }

    void DrawMonster ()
    {
    }

    void DrawDimon ()
    {
    }

    void DrawCoin ()
    {
    }
		
}
