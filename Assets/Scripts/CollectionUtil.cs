using System.Collections.Generic;

public class CollectionUtil<T>
{
	// The list in a random order (Fisher-Yates), in place.
	public List<T> Shuffle(List<T> list)
	{
		// A list with 0 or 1 items is returned unchanged. Range's upper bound is exclusive, so j
		// can equal i.
		for (int i = list.Count - 1; i > 0; i--)
		{
			int j = UnityEngine.Random.Range(0, i + 1);
			T swap = list[i];
			list[i] = list[j];
			list[j] = swap;
		}
		return list;
	}
}
