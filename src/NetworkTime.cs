/*
 * Estimates true UTC from one server time paired with the device UTC read when it arrived, adding
 * the device time elapsed since then. Run forwards to the single kept instance, whose Request
 * answers from the cached pair, from the device clock in editor or local mode, or by querying
 * several web servers and reading their Date headers. Queued callbacks are flushed when a reply
 * parses, when a source fails before any reply has parsed, or after a timeout.
 */
using System;
using System.Collections;
using System.Globalization;
using UnityEngine;

public delegate void NetworkTimeAction(DateTime? datetime);

/// <summary>
/// 开启协程访问远程服务器以获取当前时间。
/// </summary>
public class NetworkTime : MonoBehaviour
{
	private static NetworkTime instance;
	/// <summary>
	/// 默认为false，如果为true，则强制使用本地时间
	/// </summary>
	public bool UseLocalTime = false;
	/// <summary>
	/// Server time and the device UtcNow captured at the same moment; both must be set for UtcNow
	/// to be non-null.
	/// </summary>
	private static DateTime? internetTime = null;
	private static DateTime? localTime = null;
	private NetworkTimeAction onCallback;

	/// <summary>
	/// 获取UTC时间
	/// </summary>
	public static DateTime? UtcNow
	{
		get
		{
			if (internetTime.HasValue && localTime.HasValue)
			{
				// Example: the server said 12:00:05 when the device read 12:00:00, so one device
				// hour later this yields 13:00:05, plus GameManager.ExtraDayCount days.
				return DateTime.UtcNow.Add(internetTime.Value - localTime.Value).AddDays(GameManager.ExtraDayCount);
			}
			return null;
		}
	}

	void Awake()
	{
		if (!instance)
		{
			instance = this;
		}
		else
		{
			Destroy(this);
		}

		Run(datetime => 
		{

		});
	}

	void OnApplicationPause(bool pause)
	{
		_OnApplicationPause(pause);
	}

	void _OnApplicationPause(bool pause)
	{
		if (pause)
		{
			// Clearing tick and the pair makes UtcNow null and lets the next Request start a new
			// fetch.
			tick = 0;
			internetTime = null;
			localTime = null;
		}
		else
		{
			Run(datetime =>
			{

			});
		}
	}

	/// <summary>
	/// 是否新的一天。如果现在的时间与original的大于1天，那么只要不是同一天就返回true。<para/>
	/// 如果两个时间相差不足1天，则比较day的是否不同，如果不同，那么就是返回true。
	/// </summary>
	public static bool IsNewDay(DateTime original)
	{
		// Returns false whenever UtcNow is null. Example: 23:00 on day 5 and 01:00 on day 6 differ
		// by under a day, yet the second check sees different days and returns true.
		if (UtcNow.HasValue && (UtcNow.Value - original).Days >= 1)
		{
			return true;
		}
		return UtcNow.HasValue && UtcNow.Value.Day != original.Day;
	}

	/// <summary>
	/// 执行时间请求。返回的时间可以为null，代表这个时间不可用，<para/>
	/// 也可能网络不可到达、或者应用暂停运行。<para/>
	/// 不要保存这个返回的DateTime值，它可能随时改变。
	/// </summary>
	public static void Run(NetworkTimeAction onComplete)
	{
		if (instance)
		{
			instance.Request(onComplete);
		}
		else
		{
			DEBUG.LogErrorWithTag("NetworkTime", "Uninstanced!");
		}
	}

	#region web
	/// <summary>
	/// Count of replies parsed since the last reset; zero or less means no time has arrived yet.
	/// </summary>
	private int tick;
	private void Request(NetworkTimeAction onComplete)
	{
		if (UtcNow != null)
		{
			DEBUG.LogWithTag("NetworkTime", string.Format("[{1}] Internet time: {0}", internetTime == null ? "null" : internetTime.ToString(), UseLocalTime ? "L" : "I"));
			onComplete(UtcNow);
			return;
		}
		else if (UseLocalTime || Application.isEditor)
		{
			DEBUG.LogWithTag("NetworkTime", (UseLocalTime ? "Use local time" : "Application is editor") + ".");
			internetTime = localTime = DateTime.UtcNow;
			onComplete(UtcNow);
		}
		else if (Application.internetReachability == NetworkReachability.NotReachable)
		{
			DEBUG.LogWithTag("NetworkTime", "Network not reachable.");
			internetTime = localTime = null;
			onComplete(UtcNow);
		}
		else
		{
			onCallback += onComplete;
			// A new batch of three requests plus a timeout starts only when no reply has parsed
			// since the last reset; otherwise the callback is simply added to the queue.
			if (tick <= 0)
			{
				tick = 0;
				internetTime = localTime = null;
				StartCoroutine(timeout());
				StartCoroutine(request("http://www.wwp.greenwichmeantime.com/"));
				StartCoroutine(request("http://www.google.com"));
				StartCoroutine(request("http://www.baidu.com"));
			}
		}
	}

	private IEnumerator request(string url)
	{
		var www = new WWW(url);

		yield return www;

		string time;
		www.responseHeaders.TryGetValue("DATE", out time);

		if (!string.IsNullOrEmpty(time))
		{
			var original = time;
			if (time.Contains("GMT"))
			{
				// GreenwichMat -> 格林尼治时间
				time = time.Replace("GMT", string.Empty);
			}
			if (time.Contains("UTC"))
			{
				// Convert(To) Uniform Time Zone
				time = time.Replace("UTC", string.Empty);
			}

			// Here CST is read as UTC+8, and the parse turns it into UTC.
			if (time.Contains("CST"))
			{
				// China Standard Time Zone
				time = time.Replace("CST", "+0800");
			}

			DateTime val;
			if (DateTime.TryParse(time, null, DateTimeStyles.AdjustToUniversal, out val))
			{
				internetTime = val;
				localTime = DateTime.UtcNow;
				DEBUG.LogWithTag("NetworkTime", string.Format("Time got from url({0}): {1} -> {2}", url, original, val));
				// Any later reply that parses overwrites the stored pair; each runs the callbacks
				// queued so far.
				tick ++;
				OnCallback();
				yield break;
			}
			else
			{
				DEBUG.LogWithTag("NetworkTime", string.Format("Cannot parse original time({0}): {1} -> {2}", url, original, time));
			}
		}
		else
		{
			DEBUG.LogWithTag("NetworkTime", string.Format("No result from url: {0}", url));
		}

		// When this source failed and nothing has parsed yet, the queued callbacks are flushed
		// with null at once, without waiting for the other sources.
		if (tick == 0)
		{
			OnCallback();
		}
	}

	private IEnumerator timeout()
	{
		yield return new WaitForSeconds(5f);
		if (tick <= 0)
			OnCallback();
	}

	private void OnCallback()
	{
		if (onCallback == null)
		{
			return;
		}
		// Iterates a snapshot of the delegate list so callbacks can be removed inside the loop;
		// each gets the current UtcNow, its exceptions are swallowed, and it is removed so it runs
		// once.
		var events = onCallback.GetInvocationList();
		if (events.Length > 0)
		{
			DEBUG.LogWithTag("NetworkTime", string.Format("Internet time: {0}", internetTime == null ? "null" : internetTime.ToString()));
			foreach (NetworkTimeAction callback in events)
			{
				try
				{
					callback(UtcNow);
				}
				catch
				{

				}
				finally
				{
					onCallback -= callback;
				}
			}
		}
	}
	#endregion
}
