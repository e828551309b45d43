// A placeholder for a boss's arrival animation (an art asset that cannot be had here): in Unity that
// clip's event broadcasts "Special_Enemy_Ani" with the path of the boss's intro clip, which the
// level's SpecialAniManager plays on its boss camera. This sends it when the boss spawns.
using UnityEngine;

namespace Host
{
    public class BossArrival : MonoBehaviour
    {
        public string ClipPath;

        void OnSpawned()
        {
            Messenger.Broadcast<string>("Special_Enemy_Ani", ClipPath);
        }
    }
}
