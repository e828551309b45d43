/*
 * MonoBehaviour that sends account and game-server requests over HTTP with Unity's WWW class. Each
 * public method builds a URL from ServerConstants base addresses, optionally serializes an Account
 * to JSON with LitJson, and starts the restJson coroutine. That coroutine waits for the response
 * and hands the finished WWW object to the caller's ServerCallback. Because the work runs through
 * StartCoroutine, this component must sit on an active GameObject for requests to proceed.
 */
using UnityEngine;
using System.Collections;
using LitJson;
using Assets._Assets_.Scripts.Server;
using System.Text;
using System.Collections.Generic;

public class ServerAccountApiUtil : MonoBehaviour
{

	/// <summary>
	/// Static and built once, when the class is first used, so a later change to the login base URL
	/// is not picked up.
	/// </summary>
	public static string accountUrl = ServerConstants.GetLoginServerBaseUrl() + "auth";

	public void getServerData(uint groupId, uint playerId, string token, ServerCallback callback)
	{
		// Token and group id travel as query parameters; the null body makes restJson issue a
		// plain GET.
		string url = ServerConstants.GameServerBaseUrl + "users/" + playerId + "/all" + "?token=" + token + "&groupid=" + groupId;

		StartCoroutine(restJson(url, null, callback));

	}

	public void getAccountGeneral(uint groupId, uint playerId, string token, ServerCallback callback)
	{
		string url = ServerConstants.GameServerBaseUrl + "users/" + playerId + "?token=" + token + "&groupid=" + groupId;

		StartCoroutine(restJson(url, null, callback));
	}


	/// <summary>
	/// login and userRegist differ only in the path segment appended to accountUrl; both POST the
	/// serialized Account.
	/// </summary>
	public void login(Account account, ServerCallback callback)
	{
        registerOrLogin("/code", account, callback);
	}

    public void userRegist(Account account, ServerCallback callback)
    {
        registerOrLogin("/regist", account, callback);
    }


	public void codeLogin(string code, ServerCallback callback)
	{
        loginToServer(accountUrl + "/login?code=" + code, callback);
	}
		
	public void updateAccount(Account account, ServerCallback callback)
	{
		
		string url = accountUrl + "/update";

        string jsonString = JsonMapper.ToJson(account);

        StartCoroutine(restJson(url, jsonString, callback));
    }

	public void getServerList(string token, ServerCallback callback)
	{
		string url = accountUrl + "/server?token=" + token;

		StartCoroutine(restJson(url, null, callback));
	}

	public void getGroupList(string token, ServerCallback callback)
	{
		string url = accountUrl + "/area?token=" + token;

		StartCoroutine(restJson(url, null, callback));
	}

	public void registerOrLogin(string action, Account data, ServerCallback callback)
	{
		string url = accountUrl + action;
        string jsonString = JsonMapper.ToJson(data);

        StartCoroutine(restJson(url, jsonString, callback));

	}

    public void loginToServer(string url, ServerCallback callback)
    {
        // The literal "Login" is a non-null body, so restJson takes the POST branch and sends that
        // word as the request body instead of issuing a GET.
        StartCoroutine(restJson(url, "Login", callback));
    }

    /// <summary>
    /// A null body selects a GET; any other string is sent UTF-8 encoded as a POST with a JSON
    /// content type. The callback runs after the yield, once the request has finished, whether it
    /// succeeded or failed, so callers must inspect the WWW object for errors.
    /// </summary>
    private IEnumerator restJson(string url, string jsonString, ServerCallback callback)
    {
        if (jsonString == null)
        {           
            WWW result = new WWW(url);

            yield return result;
                       
            callback(result);
        }
        else
        {            
            byte[] datas = Encoding.UTF8.GetBytes(jsonString);           
        
            Dictionary<string, string> HeaderList = new Dictionary<string, string>();
            HeaderList.Add("Content-Type", "application/json");

            // Supplying post data makes WWW send a POST; the header dictionary sets the content
            // type.
            WWW headerResult = new WWW(url, datas, HeaderList);

            yield return headerResult;

            callback(headerResult);
        }        
    }
}
