/*
 * Changes a zombie's Animator clips by wrapping its current controller in a new
 * AnimatorOverrideController and assigning that back. InitAnimation sets the GongJi01, ShouShang01
 * and Run01 slots to the first clip of each list. Each Replace method targets one slot: it uses
 * the fixed clip name ("attack", "beaten" or "run") when the controller has it, and otherwise
 * searches its list from the end for a clip name the controller knows. Attack and beaten clips are
 * picked at random, while running takes the second clip when there is one. Awake must run first to
 * cache the Animator, and every call wraps the previous override in another one.
 */
using System.Collections.Generic;
using UnityEngine;

public class ZombieAnimationOverrider : MonoBehaviour
{
    public List<AnimationClip> AttackAnimations;

    public List<AnimationClip> BeatenAnimations;

    public List<AnimationClip> RunningAnimations;

    private Animator _animator;

    private AnimatorOverrideController _overrideController;

    private void Awake()
    {
        _animator = GetComponent<Animator>();
    }

    public void InitAnimation()
    {
        _overrideController = new AnimatorOverrideController();
        _overrideController.runtimeAnimatorController = _animator.runtimeAnimatorController;
        // The bool cast is false when the lookup gives no clip, so a slot the controller lacks is
        // skipped.
        if ((bool)_overrideController["GongJi01"])
        {
            // When the slot exists the list needs at least one clip, or index 0 throws
            // ArgumentOutOfRangeException.
            _overrideController["GongJi01"] = AttackAnimations[0];
        }
        if ((bool)_overrideController["ShouShang01"])
        {
            _overrideController["ShouShang01"] = BeatenAnimations[0];
        }
        if ((bool)_overrideController["Run01"])
        {
            _overrideController["Run01"] = RunningAnimations[0];
        }
        _animator.runtimeAnimatorController = _overrideController;
    }

    public void ReplaceAttackAnimation()
    {
        _overrideController = new AnimatorOverrideController();
        _overrideController.runtimeAnimatorController = _animator.runtimeAnimatorController;
        int attackAction;
        if ((bool)_overrideController["attack"])
        {
            // The integer Random.Range excludes its upper bound, so with 3 clips the index is 0, 1
            // or 2.
            _overrideController["attack"] = AttackAnimations[Random.Range(0, AttackAnimations.Count)];
        }
        else
        {
            // Tries the clip names from last to first and overrides only the first one found. With
            // clips A, B, C it checks C, then B, then A. An empty list skips the loop and changes
            // nothing.
            attackAction = AttackAnimations.Count;
            while (attackAction > 0)
            {
                attackAction--;
                if ((bool)_overrideController[AttackAnimations[attackAction].name])
                {
                    _overrideController[AttackAnimations[attackAction].name] = AttackAnimations[Random.Range(0, AttackAnimations.Count)];
                    break;
                }
            }
        }
        // Assigned even when nothing was overridden, which still adds another wrapping layer.
        _animator.runtimeAnimatorController = _overrideController;
    }

    public void ReplaceBeatenAnimation()
    {
        _overrideController = new AnimatorOverrideController();
        _overrideController.runtimeAnimatorController = _animator.runtimeAnimatorController;
        int beatenAction;
        if ((bool)_overrideController["beaten"])
        {
            _overrideController["beaten"] = BeatenAnimations[Random.Range(0, BeatenAnimations.Count)];
        }
        else
        {
            beatenAction = BeatenAnimations.Count;
            while (beatenAction > 0)
            {
                beatenAction--;
                if ((bool)_overrideController[BeatenAnimations[beatenAction].name])
                {
                    _overrideController[BeatenAnimations[beatenAction].name] = BeatenAnimations[Random.Range(0, BeatenAnimations.Count)];
                    break;
                }
            }
        }
        _animator.runtimeAnimatorController = _overrideController;
    }

    public void ReplaceRunningAnimation()
    {
        _overrideController = new AnimatorOverrideController();
        _overrideController.runtimeAnimatorController = _animator.runtimeAnimatorController;
        int runningAction;
        if ((bool)_overrideController["run"])
        {
            // Picks the second running clip when there are two or more, else the first.
            _overrideController["run"] = RunningAnimations[((RunningAnimations.Count > 1) ? 1 : 0)];
        }
        else
        {
            // Keeps the original count, because runningAction is counted down by the loop.
            int animationCount = (runningAction = RunningAnimations.Count);
            while (runningAction > 0)
            {
                runningAction--;
                if ((bool)_overrideController[RunningAnimations[runningAction].name])
                {
                    // Same choice as in the "run" branch: index 1 when there are two or more
                    // clips, otherwise index 0.
                    _overrideController[RunningAnimations[runningAction].name] = RunningAnimations[((animationCount > 1) ? 1 : 0)];
                    break;
                }
            }
        }
        _animator.runtimeAnimatorController = _overrideController;
    }
}
