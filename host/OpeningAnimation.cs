// Stands in for the opening animation of a level's scenery (an art asset that cannot be had here):
// the clip's first event tells the level manager that the animation has started, which the loading
// screen waits for (PrepareViewPage and ChallengeViewPage hand that check to it).
using UnityEngine;

namespace Host
{
    public class OpeningAnimation : MonoBehaviour
    {
        void Start()
        {
            if (LevelManager.Instance != null) LevelManager.Instance.IsSceneAnimationStart = true;
        }
    }
}
