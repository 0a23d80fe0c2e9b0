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
			string element = ga.element.ToString();
			string element2 = gb.element.ToString();
			Element element3 = (Element)Enum.Parse(typeof(Element), element);
			Element element4 = (Element)Enum.Parse(typeof(Element), element2);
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
					result = element3 - element4;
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
