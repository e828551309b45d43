using UnityEngine;
using System.Collections;
using System.Collections.Generic;
public class NodeSearch : System.IComparable<NodeSearch>
{
	//ID refers to the position in the list
	int id;
	public int F;
	public float Fv;
	//allows construction by passing around ID numbers instead of the whole
	//node each time.
	public NodeSearch(int i, int f)
	{
		id = i;
		F = f;
	}
	public NodeSearch(int i, float f)
	{
		id = i;
		Fv = f;
	}
	//self explanatory
	public int ID
	{
		get
		{
			return id;
		}
		private set
		{
			id = value;
		}
	}
	//this method of comparison is required to make use of the built in list sorting method.
	public int CompareTo(NodeSearch b)
	{
		// Orders by the integer F only. Nodes from the float constructor keep F at 0 and compare
		// equal, since Fv is never compared.
		return F.CompareTo(b.F);
	}
}

public class SortOnFvalue : IComparer<NodeSearch>
{
	public int Compare(NodeSearch a, NodeSearch b)
	{
		// Same ascending order on F as CompareTo, for passing as an explicit comparer.
		if(a.F > b.F)
		{
			return 1;
		}
		else if(a.F < b.F)
		{
			return -1;
		}
		//default
		return 0;
	}
}
