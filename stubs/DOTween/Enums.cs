// Stand-in for the DOTween asset (own code, not DOTween's): the enums and callback delegates the game names.
namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum Ease { Linear, InQuad, OutQuad, InQuart, OutQuart, InExpo, OutExpo, InOutSine, OutBounce }

    public enum LoopType { Restart, Yoyo }

    public enum RotateMode { Fast, FastBeyond360, LocalAxisAdd }

    public enum LogBehaviour { ErrorsOnly }
}

namespace DG.Tweening.Core
{
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T value);

    /// <summary>What a DOTweenAnimation component animates.</summary>
    public enum DOTweenAnimationType { None, Move, LocalMove, Rotate, LocalRotate, Scale, Fade }

    public static class DOTweenTypeExtensions
    {
        public static bool IsSameOrSubclassOf(this System.Type type, System.Type other)
        {
            return type == other || type.IsSubclassOf(other);
        }
    }
}
