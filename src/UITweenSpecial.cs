/*
 * Gathers the group-0 UIDOTweener children, gives zero-length ones a default duration, and finds
 * the one that ends last. Play starts them all in one direction. Initialize must run before Play.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class UITweenSpecial : MonoBehaviour
{
    private const float DefaultDuration = 0.25f;
    private List<UIDOTweener> allTweeners;
    private float MaxDuration;
    private int maxIdx;

    public float Initialize()
    {
        MaxDuration = 0f;
        allTweeners = new List<UIDOTweener>();

        var tmp = gameObject.GetComponentsInChildren<UIDOTweener>();
        foreach (var t in tmp)
        {
            if (t.group == 0)
            {
                t.ResetToClear();
                if (t.duration <= 0)
                {
                    t.duration = DefaultDuration;
                }

                allTweeners.Add(t);
            }
        }

        for (var i = 0; i < allTweeners.Count; i++)
        {
            // For example, a delay of 0.1 with a 0.25 duration ends at 0.35; on a tie, the first
            // tweener found keeps maxIdx.
            float v = allTweeners[i].delay + allTweeners[i].duration;
            if (v > MaxDuration)
            {
                MaxDuration = v;
                maxIdx = i;
            }
        }

        return MaxDuration;
    }

    public void Play(bool forward, TweenCallback onFinished)
    {
        if (allTweeners.Count == 0)
        {
            if (onFinished != null)
            {
                onFinished();
            }
            return;
        }

        for (var i = 0; i < allTweeners.Count; i++)
        {
            // Only the tweener that ends last gets the callback, so it fires once after every
            // animation has finished.
            allTweeners[i].Play(forward, i != maxIdx ? null : onFinished);
        }
    }
}
