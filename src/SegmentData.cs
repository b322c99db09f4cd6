/*
 * Plain record of an id, four float values, V and a list of flags, with a Print that logs them as
 * warnings.
 */
using System.Collections.Generic;
using UnityEngine;

public class SegmentData
{
	public int Id;
	public float Sa;
	public float Sb;
	public float Ta;
	public float Tb;
	public float V;
	public List<bool> fake;

	public void Print()
	{
		Debug.LogWarning(string.Format("Id\t{0}\nSa\t{1}\nSb\t{2}\nTa\t{3}\nTb\t{4}\nV\t{5}\n",Id,Sa,Sb,Ta,Tb,V));

		var str = string.Empty;

		// Walks the list from the end, so [true, false] logs as False True.
		for(var i = fake.Count - 1;i >= 0;i--)
		{
			str += (" " + fake[i]);
		}

		Debug.LogWarning(str);
	}
}
