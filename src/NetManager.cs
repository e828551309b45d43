using System.Collections;
using System.Collections.Generic;
using System.Text;
using Assets._Assets_.Scripts.Server;
using LitJson;
using UnityEngine;

/// <summary>
/// Requests to the game server (ServerConstants.GameServerBaseUrl). Each call is a WWW request that
/// ends in the caller's callback; replies are ResponseObj JSON. Before its first request the device's
/// account is registered (or logged in), and before each request the player's values as the game
/// keeps them (GameManager) are sent, so the server computes from the same totals.
/// </summary>
public class NetManager : MonoBehaviour
{
	public static NetManager Instance
	{
		get { return Singleton<NetManager>.Instance; }
	}

	#region PVP

	public void getPvpRankListByType(int type, ServerCallback callback)
	{
		Get("pvp/ranklist", "&group=" + type, callback);
	}

	public void uploadPvpResult(PVPResult result, int playerId, int rank, int enemyRank, int group, ServerCallback callback)
	{
		Post("pvp/result", "&rank=" + rank + "&enemyrank=" + enemyRank + "&group=" + group, result, callback);
	}

	public void getPvpAgainstPlayers(uint id, int score, string name, int group, ServerCallback callback)
	{
		Get("pvp/against", "&score=" + score + "&group=" + group + "&name=" + System.Uri.EscapeDataString(name ?? string.Empty), callback);
	}

	public void getUserPvpRank(ServerCallback callback)
	{
		Get("pvp/rank", string.Empty, callback);
	}

	public void getPvpRecordList(ServerCallback callback)
	{
		Get("pvp/records", string.Empty, callback);
	}

	#endregion

	#region Maps

	public void uploadMapResult(MapUpload map, ServerCallback callback)
	{
		Post("maps", string.Empty, map, callback);
	}

	public void getMapList(ServerCallback callback)
	{
		Get("maps", string.Empty, callback);
	}

	#endregion

	#region Ranking

	/// <summary>
	/// Every player by rank; the player's own entry becomes Ranking.Instance.
	/// </summary>
	public void getRankingList(ServerCallback callback)
	{
		Get("ranking", string.Empty, www =>
		{
			var list = Reply<List<Ranking>>(www);
			if (list != null)
			{
				Ranking.Instance = list.Find(r => r.playerId == Account.Instance.playerId);
			}
			callback(www);
		});
	}

	#endregion

	#region Jidi

	public void uploadJidiResult(JidiUploadModel result, ServerCallback callback)
	{
		Post("jidi/result", string.Empty, result, callback);
	}

	public void getUserJidiData(ServerCallback callback)
	{
		Get("jidi", string.Empty, callback);
	}

	public void getJidiDataCrystal(JidiServerData data, ServerCallback callback)
	{
		Post("jidi/crystal", string.Empty, data, callback);
	}

	public void getJidiAgainstPlayers(uint id, int score, string name, int group, ServerCallback callback)
	{
		Get("jidi/against", "&score=" + score + "&group=" + group + "&name=" + System.Uri.EscapeDataString(name ?? string.Empty), callback);
	}

	public void updateJidiData(JidiServerData data, ServerCallback callback)
	{
		Post("jidi/update", string.Empty, data, callback);
	}

	/// <summary>
	/// Buys a base at the price of its template (GDE "JidiInfo"), paid in crystals by the server.
	/// </summary>
	public void buyJidiData(JidiServerData data, ServerCallback callback)
	{
		var info = ItemsDataBase.Instance.AllJidiInfoData.Find(d => d.Id == data.model.jidiTempId);
		Post("jidi/buy", "&price=" + (info == null ? 0 : info.Price), data, callback);
	}

	public void enableJidiData(JidiServerData data, ServerCallback callback)
	{
		Post("jidi/enable", string.Empty, data, callback);
	}

	#endregion

	#region Requests

	void Get(string path, string query, ServerCallback callback)
	{
		StartCoroutine(Request(path, query, null, callback));
	}

	void Post(string path, string query, object body, ServerCallback callback)
	{
		StartCoroutine(Request(path, query, JsonMapper.ToJson(body), callback));
	}

	IEnumerator Request(string path, string query, string json, ServerCallback callback)
	{
		var account = Account.Instance;
		if (!account.IsRegistered)
		{
			yield return StartCoroutine(Register(account));
		}
		if (account.IsRegistered)
		{
			// The player's totals as the game keeps them.
			var general = new Dictionary<string, object>
			{
				{ "name", GameManager.PlayerName },
				{ "level", (long)GameManager.PlayerLevel },
				{ "experience", (long)GameManager.PlayerExp },
				{ "coins", (long)GameManager.PlayerCash },
				{ "diamonds", (long)GameManager.PlayerDiamond },
			};
			yield return Send("users/" + account.playerId, string.Empty, JsonMapper.ToJson(general));
		}
		var www = Send(path, query, json);
		yield return www;
		if (callback != null)
		{
			callback(www);
		}
	}

	/// <summary>
	/// Registers the device's account; an account the server already knows logs in instead.
	/// </summary>
	IEnumerator Register(Account account)
	{
		string login = ServerConstants.GetLoginServerBaseUrl() + "auth/";
		var sent = new Account { account = account.account, password = account.password, name = account.name };
		var regist = Post(login + "regist", JsonMapper.ToJson(sent));
		yield return regist;
		var reply = Reply<Account>(regist);
		if (reply == null)
		{
			var code = Post(login + "code", JsonMapper.ToJson(sent));
			yield return code;
			var codeReply = Reply(code);
			if (codeReply == null)
			{
				yield break;
			}
			var www = new WWW(login + "login?code=" + System.Uri.EscapeDataString(codeReply));
			yield return www;
			reply = Reply<Account>(www);
		}
		if (reply != null)
		{
			account.Update(reply);
			if (ServerData.generalInstance != null)
			{
				ServerData.generalInstance.playerId = account.playerId;
				ServerData.generalInstance.groupId = account.groupId;
			}
		}
	}

	WWW Send(string path, string query, string json)
	{
		var account = Account.Instance;
		string url = ServerConstants.GameServerBaseUrl + path + "?playerid=" + account.playerId
			+ "&groupid=" + account.groupId + "&token=" + System.Uri.EscapeDataString(account.token ?? string.Empty) + query;
		return json == null ? new WWW(url) : Post(url, json);
	}

	static WWW Post(string url, string json)
	{
		var headers = new Dictionary<string, string> { { "Content-Type", "application/json" } };
		return new WWW(url, Encoding.UTF8.GetBytes(json), headers);
	}

	/// <summary>
	/// The content of a successful reply, or null.
	/// </summary>
	static string Reply(WWW www)
	{
		if (www.error != null)
		{
			DEBUG.LogWarningWithTag("Net", www.error);
			return null;
		}
		var response = JsonMapper.ToObject<ResponseObj>(www.text);
		return response.status == 1 ? response.content : null;
	}

	static T Reply<T>(WWW www) where T : class
	{
		string content = Reply(www);
		return content == null ? null : JsonMapper.ToObject<T>(content);
	}

	#endregion
}
