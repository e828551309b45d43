/*
 * Plays audioClip through AudioController on a pointer click or a direct Play call, either placed
 * at this transform when is3D or as a non-positional effect that passes the unmanaged flag.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class PlayAudioEffect : MonoBehaviour, IPointerClickHandler
{
    public AudioClip audioClip;
    public bool is3D;
    public bool unmanaged;

    public void Play()
    {
        if (is3D)
        {
            AudioController.Instance.PlayAudioEffectAt(audioClip, this.transform, 1f);
        }
        else
        {
            AudioController.Instance.PlayAudioEffect(audioClip, unmanaged);
        }
    }

    private void OnClick()
    {
        Play();
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        Play();
    }


}
