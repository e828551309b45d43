/*
 * Holds one chapter's map record for a player in a server group: three identifying numbers, the
 * chapter number and the Section list that makes up the chapter.
 */
using UnityEngine;
using System.Collections.Generic;

public class Map 
{

	public Map()
	{
	}

	uint Id;

	public uint id
	{
		get{
			return Id;
		}
		set
		{
			Id = value;
		}
	}

	uint PlayerId;

	public uint playerId
	{
		get{
			return PlayerId;
		}
		set
		{
			PlayerId = value;
		}
	}

	uint GroupId;

	public uint groupId
	{
		get{
			return GroupId;
		}
		set
		{
			GroupId = value;
		}
	}

	int Chapter;

	public int chapter
	{
		get{
			return Chapter;
		}
		set
		{
			Chapter = value;
		}
	}

	/// <summary>
	/// Nothing here creates the list, so it stays null until assigned; check it before iterating.
	/// </summary>
	List<Section> Sections;

	public List<Section> sections
	{
		get{
			return Sections;
		}
		set
		{
			Sections = value;
		}
	}
}
