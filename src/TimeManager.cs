/*
 * Keeps a game-side time scale apart from Unity's Time.timeScale and exposes it through statics on
 * one instance. Timed slow-downs are entries in timesList. Each Update ages them by the scaled
 * delta, drops expired ones and sets the scale to the lowest remaining value, or 1 when none
 * remain. Pause and unpause drive Unity's Time.timeScale and freeze the scaled clock. Callback
 * listeners hear every accepted scale assignment, and Update makes one each unpaused frame.
 */
using UnityEngine;
using System.Collections.Generic;

public class TimeManager : MonoBehaviour
{
	private readonly FPSCounter m_FpsCounter = new FPSCounter(0.5f);
	private float m_GameTime;
	private bool m_IsPaused;
	private float m_RealDeltaTime;
	private float m_RealtimeSinceStartup;
	private float m_StoredTime;
	private float m_TimeScale = 1.0f;

	private TimeManager()
	{
	}

	private float computeDeltaTime
	{
		get
		{
			if (m_IsPaused)
			{
				return 0;
			}

			// Time.deltaTime already includes Unity's scale, so dividing it out and applying
			// TimeScale gives unscaled time times TimeScale: 0.02 at Unity scale 1 and TimeScale
			// 0.5 gives 0.01.
			return Time.timeScale > 0 ? Time.deltaTime * (TimeScale / Time.timeScale) : 0;
		}
	}

	public static float FPS
	{
		get { return Instance != null ? Instance.m_FpsCounter.Value : 0; }
	}

	public static TimeManager Instance { get; private set; }

	public static float RealDeltaTime
	{
		get { return Instance == null ? Time.deltaTime : Instance.m_RealDeltaTime; }
	}

	public static float TimeScale
	{
		get { return Instance != null ? Instance.m_TimeScale : 1; }
		set
		{
			Instance.SetTimeScaleInternal(value);

		}
	}

	private float timeSinceLevelLoad {get;set;}






	private void Awake()
	{
		if (Instance != null)
		{
			// Only the component is destroyed; the first instance stays the one the statics use.
			Destroy(this);
		}
		else
		{
			Instance	= this;
		}
	}

	public static float DeltaTime(bool affectedBySlomo = false)
	{
		if (affectedBySlomo && Instance != null)
		{
			return Instance.m_DeltaTime;
		}

		return Time.deltaTime;
	}


	public static void PauseTime()
	{
		if (Instance != null && !Instance.m_IsPaused)
		{
			// Scale assignments are ignored while paused, and unpausing restores Unity's scale to
			// 1.
			Instance.m_IsPaused		= true;
			Time.timeScale	= 0;
		}
	}



	private void SetTimeScaleInternal(float scale)
	{
		if (m_IsPaused)
		{
			return;
		}

		m_TimeScale = scale;
		
		if(Callback != null)
			Callback();
	}

	public static float TimeSinceLevelLoad(bool notAffectedBySlomo)
	{
		if (!notAffectedBySlomo && Instance != null)
		{
			return Instance.timeSinceLevelLoad;
		}

		return Time.timeSinceLevelLoad;
	}



	public static void UnpauseTime()
	{
		if (Instance != null && Instance.m_IsPaused)
		{
			Instance.m_IsPaused		= false;
			Time.timeScale	= 1;
		}
	}

	private void Update()
	{
		UpdateFPS();

		m_RealDeltaTime			= Time.realtimeSinceStartup - m_RealtimeSinceStartup;
		m_RealtimeSinceStartup	= Time.realtimeSinceStartup;

		if (m_IsPaused)
		{
			m_DeltaTime = 0;
		}
		else
		{
			timeSinceLevelLoad		+= computeDeltaTime;
			m_DeltaTime				= computeDeltaTime;
		}

		m_GameTime				+= m_DeltaTime;

		float scale = 1f;
		int count = timesList.Count;
		// Walks backward so RemoveAt doesn't shift entries not yet visited; the lowest live scale
		// wins.
		while(count > 0)
		{
			count--;
			timesList[count].durationLeft -= m_DeltaTime;
			if(timesList[count].durationLeft > 0)
			{
				if(scale > timesList[count].timeScale)
				{
					scale = timesList[count].timeScale;
				}
			}
			else
			{
				timesList.RemoveAt(count);
			}
		}

		TimeScale = scale;
	}


	private float m_DeltaTime;





	public static float GameTime
	{
		get { return Instance.m_GameTime; }
	}

	private void OnDestroy()
	{
		if (m_IsPaused)
		{
			UnpauseTime();
		}
	}

	public delegate void TimeScaleChangeCallBack();

	public static event TimeScaleChangeCallBack Callback;

	class TimeModel
	{
		public object tag;
		public float durationLeft;
		public float timeScale;
	}







	#region SlowTime

	private void UpdateFPS()
	{
		float dt = Time.deltaTime;
		float ts = Time.timeScale;

		if (dt > float.Epsilon && ts > float.Epsilon)
		{
			m_FpsCounter.Update(dt / ts);
		}
	}


	readonly List<TimeModel> timesList = new List<TimeModel>();




	public static bool SlowTime(float timeScale, float duration, bool realTime = false)
	{
		return StartSlowTimeWithTag(null, timeScale, duration, realTime);
	}

	//Lowers the time scale immediately, only if it is below the current one. No tag is assigned, so this cannot be removed by Stop.
	public static bool SetTimeScale(float timeScale)
	{
		// Update recomputes the scale from timesList each frame, so this lowering lasts one frame
		// unless an entry holds it.
		if(TimeScale > timeScale)
		{
			TimeScale = timeScale;
			return true;
		}
		return false;
	}

	public static bool StartSlowTimeWithTag(object tag, float timeScale, float duration, bool realTime = false)
	{
			var sp = new TimeModel{tag = tag};

			if(realTime)
			{
				// Converts unscaled seconds to scaled ones, since entries age by the scaled delta:
				// 2 real seconds at 0.5 become 1, which drains at 0.5 per second.
				duration *= timeScale;
			}
			sp.durationLeft = duration;
			sp.timeScale = timeScale;
			SetTimeScale(timeScale);
			
			Instance.timesList.Add(sp);
			return true;
	}

	public static void StopSlowTimeWithTag(object tag)
	{
		if(tag != null)
		{
			// Tags compare by reference; a null tag removes the untagged entries that SlowTime
			// creates.
			Instance.timesList.RemoveAll(tm => tm.tag == tag);
		}
		else
		{
			Instance.timesList.RemoveAll(tm => tm.tag == null);
		}
	}
	#endregion
}
