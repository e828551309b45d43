using System;

/// <summary>
/// Where the game and login servers are: the setting GAME_SERVER_URL (an environment variable),
/// by default the server stand-in on this machine.
/// </summary>
public static class ServerConstants
{
	public const string DEFAULT_SERVER_URL = "http://127.0.0.1:18080/";

	public static string GameServerBaseUrl
	{
		get
		{
			string url = Environment.GetEnvironmentVariable("GAME_SERVER_URL");
			url = string.IsNullOrEmpty(url) ? DEFAULT_SERVER_URL : url;
			return url.EndsWith("/") ? url : url + "/";
		}
	}

	public static string GetLoginServerBaseUrl()
	{
		return GameServerBaseUrl;
	}
}
