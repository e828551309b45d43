using UnityEngine;

/// <summary>
/// The player's login account (LitJson DTO). This device's account is kept in the save store
/// "Account"; NetManager registers it with the login server the first time it is needed.
/// </summary>
public class Account
{
	const string STORE = "Account";

	static Account _instance;

	public string account { get; set; }

	public string password { get; set; }

	public string name { get; set; }

	public uint playerId { get; set; }

	public uint groupId { get; set; }

	public string token { get; set; }

	public string code { get; set; }

	/// <summary>
	/// This device's account, named after the device; ids and token are empty until registered.
	/// Internal, so LitJson, which writes public members (static ones too), does not follow it.
	/// </summary>
	internal static Account Instance
	{
		get
		{
			if (_instance == null)
			{
				string id = SystemInfo.deviceUniqueIdentifier;
				_instance = new Account
				{
					account = xDataPrefs.Get(STORE, "account", id),
					password = xDataPrefs.Get(STORE, "password", id),
					name = xDataPrefs.Get(STORE, "name", "Player"),
					playerId = (uint)xDataPrefs.Get(STORE, "playerId", 0L),
					groupId = (uint)xDataPrefs.Get(STORE, "groupId", 0L),
					token = xDataPrefs.Get(STORE, "token", string.Empty),
				};
			}
			return _instance;
		}
	}

	public bool IsRegistered
	{
		get { return playerId != 0 && !string.IsNullOrEmpty(token); }
	}

	/// <summary>
	/// Takes the ids and token the login server answered and saves the account.
	/// </summary>
	public void Update(Account reply)
	{
		playerId = reply.playerId;
		groupId = reply.groupId;
		token = reply.token;
		code = reply.code;
		xDataPrefs.Set(STORE, "account", account);
		xDataPrefs.Set(STORE, "password", password);
		xDataPrefs.Set(STORE, "name", name);
		xDataPrefs.Set(STORE, "playerId", (long)playerId);
		xDataPrefs.Set(STORE, "groupId", (long)groupId);
		xDataPrefs.Set(STORE, "token", token ?? string.Empty);
	}
}
