/*
 * Entry of the server list: a numeric id, display name, IP address text, an on/off status flag,
 * notes and how many groups it holds. Servergroup rows refer back to a server through serverId,
 * which is a uint while this id is an int, so matching them needs a conversion.
 */
using UnityEngine;

public class Server 
{
	public Server()
	{
	}


	int Id;

	public int id
	{
		get{
			return Id;
		}
		set
		{
			Id = value;
		}
	}

	string ServerName;

	public string serverName
	{
		get{
			return ServerName;
		}
		set
		{
			ServerName = value;
		}
	}

	string IpAddress;

	public string ipAddress
	{
		get{
			return IpAddress;
		}
		set
		{
			IpAddress = value;
		}
	}

	bool Status;

	public bool status
	{
		get{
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
		get{
			return Notes;
		}
		set
		{
			Notes = value;
		}
	}

	int GroupCount;

	public int groupCount
	{
		get{
			return GroupCount;
		}
		set
		{
			GroupCount = value;
		}
	}
}
