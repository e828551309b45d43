/*
 * Lowers the fullscreen resolution at startup according to the quality level, then starts the
 * splash screen or loads scene 1. calcOptimize derives three sizes from the screen's native
 * resolution, and doOptimize applies one through a coroutine that waits a second before finishing
 * startup; the sizes are reapplied on resume. An on-screen window shows the sizes and lets the
 * level be switched by hand.
 */
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

/// <summary>
/// 异步优化屏幕分辨率。
/// </summary>
public class OptimizeResolution : MonoBehaviour
{
	private const string Tag = "OptimizeResolution";
	public enum Level
	{
		Low, Normal, High
	}

	private const int tWidth = 960;
	private const int tHeight = 640;
	private const float tAspect = 1.5f;

	private Dictionary<Level, Config> configs;
	private readonly Config target = new Config() { width = tWidth, height = tHeight };
	private Config original;
	private Config current;
	/// <summary>
	/// Index of the applied Level; Low, Normal and High map to 0, 1 and 2, matching the selection
	/// grid order.
	/// </summary>
	private int lv;
	private bool needOptimize;
	private bool appPaused;

	private bool isStartup;
	private Rect window = new Rect(100, 10, 212, 60);
	private int selected;

	private struct Config
	{
		public int width;
		public int height;
		public override string ToString()
		{
			return string.Format("{0},{1}", width, height);
		}
	}

	void Awake()
	{
		DontDestroyOnLoad(this);
		isStartup = true;
		if (needOptimize = calcOptimize())
		{
			doOptimizeByQuality();
		}
		else
		{
			done();
		}
	}

	private void done()
	{
		// This guard makes the splash or scene load happen once; later resolution changes skip it.
		if (!isStartup)
		{
			return;
		}
		isStartup = false;
		var splash = GetComponentInChildren<SplashScreen>();
		if (splash)
		{
			splash.enabled = true;
		}
		else
		{
			Application.LoadLevel(1);
		}
	}

	void OnApplicationPause(bool pause)
	{
		_OnApplicationPause(pause);
	}
	void _OnApplicationPause(bool paused)
	{
		// Checks the previous state, so only the resume after a pause reapplies the resolution.
		if (this.appPaused)
		{
			if (needOptimize)
			{
				doOptimizeByQuality();
			}
		}
		this.appPaused = paused;
	}

	private bool calcOptimize()
	{
		bool optimized= false;
		configs = new Dictionary<Level, Config>();

		int width = Screen.currentResolution.width;
		int height = Screen.currentResolution.height;
		float aspect = (float)width / (float)height;
		original = new Config() { width = width, height = height };
		Config c = original;
		Config c1 = c;
		Config c2 = c;
		// Example: 1920x1080 has an aspect of about 1.78, so Normal becomes 1137x640 here, and the
		// width branch makes Low 960 wide with height 960 divided by the aspect, about 540; High
		// keeps 1920x1080.
		if (height > tHeight)
		{
			if (aspect > tAspect)
			{
				// 高比超出1.5
				c1.height = tHeight;
				c1.width = (int)(aspect * tHeight);
			}
			else
			{
				c2.height = tHeight;
				c2.width = (int)(aspect * tHeight);
			}
			optimized = true;
		}
		if (width > tWidth)
		{
			if (aspect < tAspect)
			{
				// 高比低于1.5
				c1.width = tWidth;
				c1.height = (int)((float)tWidth / aspect);
			}
			else
			{
				c2.width = tWidth;
				c2.height = (int)((float)tWidth / aspect);
			}
			optimized = true;
		}

		configs.Add(Level.High, c);
		configs.Add(Level.Normal, c1);
		configs.Add(Level.Low, c2);

		var log = new StringBuilder();
		log.AppendLine(string.Format("[{0}] Need Optimize: {1}", Tag, optimized));
		log.AppendLine(string.Format("[{0}] Target: {1}", Tag, target));
		foreach (var pair in configs)
		{
			log.AppendLine(string.Format("[{0}] {1}: {2}", Tag, pair.Key, pair.Value));
		}
		DEBUG.Log(log.ToString());

		// True when either side exceeds 960x640; High always equals the native size.
		return optimized;
	}

	IEnumerator setResolution()
	{
		Screen.SetResolution(current.width, current.height, true);
		yield return new WaitForSeconds(1);
		done();
	}

	private void doOptimize(Level level)
	{
		lv = (int)level;
		current = configs[level];
		DEBUG.Log(string.Format("[{0}] Do Optimize: [{1}] {2} -> {3}", Tag, level, original, current));
		StartCoroutine(setResolution());
	}

	private void doOptimizeByQuality()
	{
		var q = QualitySettings.GetQualityLevel();
		switch (q)
		{
		case 0:
		case 1:
			doOptimize(Level.Low);
			break;
		case 2:
		case 3:
			doOptimize(Level.Normal);
			break;
		case 4:
		case 5:
			doOptimize(Level.High);
			break;
		default:
			doOptimize(Level.Normal);
			break;
		}
	}

	void OnGUI()
	{
		window = GUI.Window(1, window, debugWindow, string.Empty);
	}

	private void debugWindow(int windowID)
	{
		GUI.Label(new Rect(10, 10, window.width, 20), original + " -> " + current);
		selected = GUI.SelectionGrid(new Rect(10, 30, 192, 20), lv, new string[] { "Low", "Normal", "High" }, 3);
		if (selected != lv)
		{
			// Choosing another button applies that level at once, using the sizes calcOptimize
			// computed in Awake.
			doOptimize((Level)selected);
		}
		// A drag area covering the screen lets the window be dragged from anywhere inside it.
		GUI.DragWindow(new Rect(0,0, Screen.width, Screen.height));
	}
}
