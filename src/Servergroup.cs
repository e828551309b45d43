/*
 * Entry of a server's group list: its id, the owning server's id, a display name, an enabled flag,
 * notes and the current user count. serverId is a uint while Server.id is an int, so matching the
 * two needs a conversion.
 */
using UnityEngine;

public class Servergroup 
{
	public Servergroup()
    {
    }

	uint Id;
	
	public uint id
	{
		get
		{
			return Id;
		}
		set
		{
			Id = value;
		}
	}	
   
    uint ServerId;
	
	public uint serverId
	{
		get
		{
			return ServerId;
		}
		set
		{
			ServerId = value;
		}
	}

	string GroupName;
	
	public string groupName
	{
		get
		{
			return GroupName;
		}
		set
		{
			GroupName = value;
		}
	}
	
	bool Status;
	
	public bool status
	{
		get
		{
			return Status;
		}
		set
		{
			Status = value;
		}
	}

	string Notes;
	
	public string notes
	{
		get
		{
			return Notes;
		}
		set
		{
			Notes = value;
		}
	}
	
	uint UserCount;
	
	public uint userCount
	{
		get
		{
			return UserCount;
		}
		set
		{
			UserCount = value;
		}
	}

}
