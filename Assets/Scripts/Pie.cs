/*
 * Data holders: Pie stores one angle, and PieGroup ties a bonus to a pie count and a color;
 * neither constructor creates the pies list, so it starts null.
 */
using UnityEngine;
using System.Collections.Generic;

public class Pie
{
    public int angle;
    public Pie(int angle)
    {
        this.angle = angle;
    }
}

public class PieGroup
{
    public Bonus bonus;
    public int numPie;
    public List<Pie> pies;
    public Color32 color;

    public PieGroup(Bonus bonus, int numPie, Color32 color)
    {
        this.bonus = bonus;
        this.numPie = numPie;
        this.color = color;
    }

    public PieGroup(Bonus bonus, int numPie)
    {
        this.bonus = bonus;
        this.numPie = numPie;
    }


}
