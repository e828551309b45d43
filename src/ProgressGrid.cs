/*
 * Lays out a row of ticks cloned from a template under a UIGrid and fills the first ones to show a
 * count out of a step total. Ticks are kept in a static map keyed by grid instance, so Initialize
 * must run before value is set, and OnDestroy drops the entry. Tween starts a TweenLong on the
 * same object, and Update copies that tween's current value into value each frame. Once the tween
 * is disabled, Update snaps the grid to the tween's target.
 */
using UnityEngine;
using System.Collections.Generic;

[RequireComponent(typeof(UIGrid))]
public class ProgressGrid : MonoBehaviour {

    public ProgressGridTick tickTemplate;

    private int mStep;
    private int mValue;

    /// <summary>
    /// Shared by all grids. Each grid's tick list only grows, and extra ticks are deactivated
    /// rather than destroyed.
    /// </summary>
    private static Dictionary<ProgressGrid, List<ProgressGridTick>> allTicks =
        new Dictionary<ProgressGrid, List<ProgressGridTick>> ();

	void OnDestroy()
	{
		allTicks.Remove(this);
	}

    public void Initialize (int step)
    {

        // A zero or negative step is ignored and leaves existing ticks as they were.
        if (step <= 0)
            return;

        if (!label)
        {
            label = gameObject.AddComponent<UILabel>();
            label.enabled = false;
        }

        List<ProgressGridTick> ticks;
        // Only update existing
        if (allTicks.ContainsKey(this))
        {
            ticks = allTicks[this];
            // The same step as last time means the ticks are already correct, so nothing is
            // rebuilt.
            if (step == mStep)
                return;
        }
        else
        {
            ticks = new List<ProgressGridTick> ();
			allTicks.Add(this, ticks);
        }

        // The template is active while cloning so the clones start active. Creation resumes at the
        // current count, e.g. Initialize(5) then Initialize(7) adds only ticks named 6 and 7.
        tickTemplate.gameObject.SetActive (true);
        Vector3 tickPos = tickTemplate.transform.localPosition;
        Quaternion tickRot = tickTemplate.transform.localRotation;
        Vector3 tickScale = tickTemplate.transform.localScale;
        // The main loop
        for (int i = ticks.Count; i < step; i++)
        {
            ProgressGridTick tick = Instantiate (tickTemplate);
            tick.name = (i + 1).ToString ();
            tick.transform.SetParent (transform);
            tick.transform.localPosition = tickPos;
            tick.transform.localRotation = tickRot;
            tick.transform.localScale = tickScale;
            tick.value = false;
            ticks.Add (tick);
        }

        // Reset components and hide extra ticks
        tickTemplate.gameObject.SetActive (false);
        for (int i = 0; i < ticks.Count; i++)
        {
            // Ticks beyond step stay in the list but are hidden, e.g. Initialize(3) after
            // Initialize(5) leaves ticks 4 and 5 inactive.
            ticks[i].gameObject.SetActive (i < step);
        }
        GetComponent<UIGrid> ().Reposition ();
        mStep = step;
    }

    public int value
    {
        get { return mValue; }
        set
        {
            mValue = value;
            // Clamped to 0..mStep, and tick i is filled when i < value, e.g. step 5 and value 7
            // give 5 filled ticks, value 2 fills ticks 0 and 1.
            mValue = Mathf.Clamp (mValue, 0, mStep);
            for (int i = 0; i < allTicks[this].Count; ++i)
            {
                allTicks[this][i].value = mValue > i;
            }
        }
    }

    private TweenLong tween;
    private UILabel label;

    public void Tween (float duration, int target)
    {
        tween = TweenLong.Begin (gameObject, duration, target);
    }
    public void Tween (long speed, int target)
    {
        tween = TweenLong.Begin (gameObject, speed, target);
    }

    void Update ()
    {
        // While the tween runs the grid follows its value truncated to int. Once the tween is
        // disabled, the grid is set to the tween's target if it differs.
        if (tween)
        {
            if (tween.enabled)
                value = (int) tween.value;
            else
            {
                if (value != tween.to)
                {
                    value = (int) tween.to;
                }
            }
        }
    }


}
