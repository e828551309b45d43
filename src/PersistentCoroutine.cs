/*
 * Runs delayed and repeating callbacks from one persistent MonoBehaviour. Timer and Cycler
 * validate their arguments, create a timer and add it to the shared list; the caller must then
 * call Start, since a new timer counts as not running. Each Update passes every open timer to
 * _Invoke, which counts frames and fires once the seconds or frame threshold is passed, and
 * application pause shifts the timers so time spent paused is not counted. PCT keeps the timing
 * state and the public controls.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using Object = UnityEngine.Object;

/// <summary>
/// 帮助实现协程。<para/>
/// 无论何时，在场景中必须有这个Persinstent类的一个实例。
/// </summary>
public class PersistentCoroutine : MonoBehaviour
{
	private class PCT2 : PCT
	{
		public PCT2(float _interval, Action _action) : base(_interval, _action)
		{
		}
		public PCT2(float _interval, Func<bool> _func) : base(_interval, _func)
		{
		}
		/// <summary>
		/// Runs the action once its threshold is passed, swallowing exceptions; then Idle stops the
		/// timer until restarted, Loop restarts it and Once closes it.
		/// </summary>
		private void checkAction()
		{
			if (this.action != null)
			{
				try
				{
					this.action();
				}
				catch
				{
				}
				switch (this.type)
				{
					case PCTType.Idle:
						this.Stop();
						return;
					case PCTType.Loop:
						this.Restart();
						return;
					case PCTType.Once:
						this.Close();
						return;
					default:
						return;
				}
			}
		}
		private void checkFunc()
		{
			if (this.func != null)
			{
				bool flag = false;
				try
				{
					// A thrown exception counts as false, so the function is retried after another
					// interval.
					flag = this.func();
				}
				catch
				{
				}
				if (flag)
				{
					switch (this.type)
					{
						case PCTType.Idle:
						case PCTType.Loop:
							this.Stop();
							return;
						case PCTType.Once:
							this.Close();
							return;
						default:
							return;
					}
				}
				else
				{
					this.Restart();
				}
			}
		}
		public void _Invoke()
		{
			if (this.AlreadyClosed())
			{
				return;
			}
			if (this.Enabled && !this.Paused)
			{
				this.Frames += 1f;
				// Comparisons are strict: with Interval 2 the timer fires on the first Update
				// where Elapsed exceeds 2. An unused threshold is -1 and never matches.
				if ((this.Interval >= 0f && this.Elapsed > this.Interval) || (this.Frame >= 0 && this.Frames > (float)this.Frame))
				{
					this.checkAction();
					this.checkFunc();
				}
			}
		}
		public void _Pause()
		{
			if (this.AlreadyClosed())
			{
				return;
			}
			if (this.Enabled && !this.Paused && !this.pauseByApp)
			{
				// Uses the same fix bookkeeping as Pause but its own flag; manually paused timers
				// are left alone.
				this.fix = this.time - this.fix;
				this.pauseByApp = true;
			}
		}
		public void _Resume()
		{
			if (this.AlreadyClosed())
			{
				return;
			}
			if (this.Enabled && !this.Paused && this.pauseByApp)
			{
				this.pauseByApp = false;
				this.fix = this.time - this.fix;
			}
		}
	}

	private static PersistentCoroutine Instance
	{
		get
		{
			return Singleton<PersistentCoroutine>.Instance;
		}
	}

	#region 实例
	public List<PCT> Timers
	{
		get;
		private set;
	}

	void Awake()
	{
		Timers = new List<PCT>();
	}

	void OnApplicationPause(bool isPause)
	{
		doTimers(delegate(PCT2 timer)
		{
			if (isPause)
			{
				timer._Pause();
			}
			else
			{
				timer._Resume();
			}
		});
	}

	void Update()
	{
		doTimers(delegate(PCT2 timer)
		{
			timer._Invoke();
		});
	}

	private void doTimers(Action<PCT2> action)
	{
		if (Timers.Count > 0)
		{
			// Iterates a copy so closed timers can be removed and callbacks can add timers
			// mid-pass; every entry must be a PCT2 or the cast throws InvalidCastException.
			new List<PCT>(Timers).ForEach(delegate(PCT timer)
			{
				if (timer.IsClosed)
				{
					Timers.Remove(timer);
				}
				else
				{
					if (action != null)
					{
						action((PCT2)timer);
					}
				}
			});
		}
	}
	#endregion

	#region 静态
	private static bool verifyParams(float interval, object exe)
	{
		// Negative intervals and null delegates are rejected, making Timer and Cycler return null.
		if (interval < 0f)
		{
			DEBUG.LogErrorWithTag(PCT.Tag, "时间间隔不能小于零！");
			return false;
		}
		if (exe == null)
		{
			DEBUG.LogErrorWithTag(PCT.Tag, "指定的执行方法无效！");
			return false;
		}
		return true;
	}

	/// <summary>
	/// 在指定的时间后执行一次方法
	/// </summary>
	/// <param name="interval">延时秒数</param>
	/// <param name="action">方法</param>
	public static PCT Timer(float interval, Action action)
	{
		if (!verifyParams(interval, action))
		{
			return null;
		}
		var timer = new PCT2(interval, action);
		Instance.Timers.Add(timer);
		return timer;
	}

	/// <summary>
	/// 循环调用指定的方法，直到返回true
	/// </summary>
	/// <param name="interval">延时秒数</param>
	/// <param name="func">方法</param>
	public static PCT Cycler(float interval, Func<bool> func)
	{
		if (!verifyParams(interval, func))
		{
			return null;
		}
		var timer = new PCT2(interval, func);
		Instance.Timers.Add(timer);
		return timer;
	}
	#endregion
}

public class PCT
{
	public const string Tag = "PCT";
	protected Action action;
	protected Func<bool> func;
	protected PCTType type;
	/// <summary>
	/// While running, fix holds total paused seconds; while paused, it holds the pause moment minus
	/// that total, which freezes Elapsed.
	/// </summary>
	protected float fix;
	private bool pause;
	protected bool pauseByApp;

	private float interval = -1f;
	/// <summary>
	/// 延时多少秒
	/// </summary>
	public float Interval
	{
		get
		{
			return this.interval;
		}
	}

	private int frame = -1;
	/// <summary>
	/// 延时多少帧
	/// </summary>
	public int Frame
	{
		get
		{
			return this.frame;
		}
	}

	private bool ignoreTimeScale = true;
	/// <summary>
	/// Start time in the chosen clock; -1 means not running.
	/// </summary>
	private float start = -1f;

	private PCT(float _interval)
	{
		this.interval = _interval;
		this.frame = -1;
		this.type = PCTType.Once;
		this.ignoreTimeScale = true;
		this.start = -1f;
		this.fix = 0f;
		this.pause = false;
		this.pauseByApp = false;
	}

	public PCT(float _interval, Action _action)
		: this(_interval)
	{
		this.action = _action;
		this.func = null;
		this.IsClosed = (this.action == null);
	}

	public PCT(float _interval, Func<bool> _func)
		: this(_interval)
	{
		this.func = _func;
		this.action = null;
		this.IsClosed = (this.func == null);
	}

	protected float time
	{
		get
		{
			// Real time keeps advancing when Time.timeScale is 0; scaled time does not.
			return this.ignoreTimeScale ? Time.realtimeSinceStartup : Time.time;
		}
	}

	protected void Log(object message)
	{
	}

	protected bool AlreadyClosed()
	{
		if (this.IsClosed)
		{
			DEBUG.LogWarningWithTag(Tag, "定时器已关闭！");
		}
		return this.IsClosed;
	}

	/// <summary>
	/// The setters use this check, so configuration must be done before Start.
	/// </summary>
	protected bool AlreadyEnabled()
	{
		if (this.Enabled)
		{
			DEBUG.LogErrorWithTag(Tag, "定时器已启动！【无法】更改运行参数。");
		}
		return this.Enabled;
	}

	/// <summary>
	/// 定时器是否已被关闭
	/// </summary>
	public bool IsClosed
	{
		get;
		private set;
	}

	/// <summary>
	/// 定时器是否已经启动
	/// </summary>
	public bool Enabled
	{
		get
		{
			return start != -1;
		}
	}

	/// <summary>
	/// 定时器是否已被暂停
	/// </summary>
	public bool Paused
	{
		get
		{
			return this.pause;
		}
	}

	/// <summary>
	/// 已经过去的秒数
	/// </summary>
	public float Elapsed
	{
		get
		{
			// Example: started at 10 and paused at 13 gives fix 13, and Elapsed stays 3; resumed
			// at 20 gives fix 7, so at 25 Elapsed is 25 - 10 - 7 = 8.
			return Enabled ? time - start - ((this.pause || this.pauseByApp) ? time - this.fix : this.fix) : 0;
		}
	}

	/// <summary>
	/// 已经过去的帧数
	/// </summary>
	public float Frames
	{
		get;
		protected set;
	}

	/// <summary>
	/// 重新开始定时器
	/// </summary>
	public void Restart()
	{
		if (this.AlreadyClosed())
		{
			return;
		}
		this.Log("Restart.");
		// Stop clears pause and counters, so Start then begins from zero rather than resuming.
		this.Stop();
		this.Start();
	}

	/// <summary>
	/// 启动或恢复计时
	/// </summary>
	public void Start()
	{
		if (this.AlreadyClosed())
		{
			return;
		}
		if (this.pause)
		{
			this.Log("Resume.");
			this.fix = this.time - this.fix;
			this.pause = false;
		}
		else
		{
			// Calling Start on a running timer changes nothing.
			if (!this.Enabled)
			{
				this.Log("Start.");
				this.start = this.time;
			}
		}
	}

	/// <summary>
	/// 停止计时
	/// </summary>
	public void Stop()
	{
		if (this.AlreadyClosed())
		{
			return;
		}
		if (this.Enabled)
		{
			this.Log("Stop.");
			this.start = -1f;
			this.fix = 0f;
			this.Frames = 0f;
			this.pause = false;
		}
	}

	/// <summary>
	/// 暂停计时
	/// </summary>
	public void Pause()
	{
		if (this.AlreadyClosed())
		{
			return;
		}
		if (this.Enabled && !this.pause)
		{
			this.Log("Pause.");
			this.pause = true;
			this.fix = this.time - this.fix;
		}
	}

	/// <summary>
	/// 关闭定时器
	/// </summary>
	public void Close()
	{
		if (this.AlreadyClosed())
		{
			return;
		}
		this.Stop();
		this.Log("Close.");
		// Closing is permanent: Start, Stop, Pause, Restart and Close then only log a warning, and
		// doTimers drops the timer on its next pass.
		this.IsClosed = true;
	}

	/// <summary>
	/// 无论是否设置Time.TimeScale，均正常运行定时器
	/// </summary>
	public PCT IgnoreTimeScale(bool _ignoreTimeScale = true)
	{
		if (!this.AlreadyEnabled())
		{
			this.ignoreTimeScale = _ignoreTimeScale;
		}
		return this;
	}

	/// <summary>
	/// 基于帧数，并取消计时模式
	/// </summary>
	public PCT SetFrameBased()
	{
		if (!this.AlreadyEnabled())
		{
			// Example: an interval of 2.3 becomes a threshold of 3 frames and disables the seconds
			// check.
			this.frame = Mathf.CeilToInt(this.interval);
			this.interval = -1f;
		}
		return this;
	}

	/// <summary>
	/// 设置定时器的执行方式
	/// </summary>
	public PCT SetType(PCTType _type)
	{
		if (!this.AlreadyEnabled())
		{
			this.type = _type;
		}
		return this;
	}
}
