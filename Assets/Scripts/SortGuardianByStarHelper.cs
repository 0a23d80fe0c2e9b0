/*
 * Orders guardians with level 1 or higher first, by descending star, then element in the order
 * Normal, Fire, Ground, Electric, Water, then ascending refID. Guardians below level 1 follow,
 * sorted by ascending soul. Enum.Parse throws if an element name is not one of these five.
 */
using System;
using System.Collections.Generic;

public class SortGuardianByStarHelper : IComparer<Guardians>
	{
		private enum Element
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
			Element a = (Element)Enum.Parse(typeof(Element), _e1);
			Element b = (Element)Enum.Parse(typeof(Element), _e2);
			int result = 0;
			if ((ga.level >= 1) != (gb.level >= 1))
			{
				result = (ga.level >= 1) ? -1 : 1;
			}
			else if (ga.level >= 1)
			{
				result = gb.star - ga.star;
				if (result == 0)
				{
					result = a - b;
				}
				if (result == 0)
				{
					result = ga.refID - gb.refID;
				}
			}
			else
			{
				result = ga.soul - gb.soul;
			}
			return result;
		}
	}
