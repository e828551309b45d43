using UnityEngine;

/// <summary>
/// Swaps the player's run clip: the advance to the next row runs with its own clip, moves between
/// the covers of a row with the normal one.
/// </summary>
public class PlayerAnimationOverrider : MonoBehaviour
{
    public static PlayerAnimationOverrider Instance { get; private set; }

    public AnimationClip RunAnimation;
    public AnimationClip MoveForwardAnimation;

    private AnimatorOverrideController _overrideController;

    private void Awake()
    {
        Instance = this;
        var animator = GetComponent<Animator>();
        _overrideController = new AnimatorOverrideController();
        _overrideController.runtimeAnimatorController = animator.runtimeAnimatorController;
        animator.runtimeAnimatorController = _overrideController;
    }

    public void ReplaceMoveAnimation(bool moveForward)
    {
        _overrideController[RunAnimation.name] = moveForward ? MoveForwardAnimation : RunAnimation;
    }
}
