/*
 * One level inside a Map's chapter: its level number, stars earned, a locked flag, a type code and
 * a mission array.
 */
using UnityEngine;

public class Section 
{
	public Section()
	{
	}

	int Level;

	public int level
	{
		get{
			return Level;
		}
		set
		{
			Level = value;
		}
	}

	int Star;

	public int star
	{
		get{
			return Star;
		}
		set
		{
			Star = value;
		}
	}

	bool IsLock;

	public bool isLock
	{
		get{
			return IsLock;
		}
		set
		{
			IsLock = value;
		}
	}

	int Type;

	public int type
	{
		get{
			return Type;
		}
		set
		{
			Type = value;
		}
	}

	/// <summary>
	/// Stores the caller's array, not a copy; editing that array later changes this Section too.
	/// </summary>
	int[] Mission;

	public int[] mission
	{
		get
		{
			return this.Mission;
		}
		set
		{
			this.Mission = value;
		}
	}

}
