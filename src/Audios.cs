/*
 * Keeps one persisting Audios component as a static instance and plays its reward clip through
 * AudioController, deferred by a PersistentCoroutine timer.
 */
using UnityEngine;

public class Audios : MonoBehaviour {
    public AudioClip reward;



    public static Audios Instance { get; private set; }

    void Awake() {
        // A later duplicate destroys only this component, not its GameObject, and leaves the first
        // instance registered.
        if (Instance) {
            Destroy(this);
            return;
        }

        Instance = this;
        DontDestroyOnLoad(this);
    }

    public static void PlayRewardSound() {
        if (Instance) {
            System.Action a = () => {
                AudioController.Instance.PlayAudioEffect(Instance.reward, false);
            };

            PersistentCoroutine.Timer(0.1f,a).Start();
        }
    }
}
