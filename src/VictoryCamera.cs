/*
 * Plays the victory camera sequence: BeginAni swaps the scene camera for a Target copy, hangs
 * Target off the player through RotateObject and starts Animation, which tweens the view and hands
 * ShowUi to the player's victory routine as its callback; ShowUi then reports the win and tears
 * the sequence down.
 */
using UnityEngine;
using DG.Tweening;

public class VictoryCamera : MonoBehaviour
{
    public Camera Source;
    public Camera Target;
    public GameObject BG;
    public GameObject RotateObject;

    private Vector3 _player;
    public void BeginAni()
    {
        GamingSoundController.Instance.PlayEndWinSound();
        _player = PlayerController.Player.transform.position;
        Target.DORewind();
        // Target takes Source's pose and field of view before Source is turned off.
        Target.transform.position = Source.transform.position;
        Target.transform.rotation = Source.transform.rotation;
        Target.transform.localScale = Vector3.zero;
        Target.fieldOfView = Source.fieldOfView;
        this.gameObject.SetActive(true);
        Source.gameObject.SetActive(false);

        RotateObject.transform.SetParent(PlayerController.Player.transform);
        RotateObject.transform.localPosition = Vector3.one;
        RotateObject.transform.localEulerAngles = Vector3.one;
        RotateObject.transform.localScale = Vector3.one;

        // SetParent keeps Target's world pose, so later local tweens move it relative to the rig
        // under the player.
        Target.transform.SetParent(RotateObject.transform);

        this.Animation();
        BG.SetActive(true);
    }

    public void Animation()
    {
        PlayerController.Player.OnVictory(GameManager.CurrentPlayingLevel.VictoryType, ShowUi);

        Target.transform.DOKill();

        // Type02 victories skip the rotate and move and only get the field-of-view tween.
        if (GameManager.CurrentPlayingLevel.VictoryType != VictoryType.Type02)
        {
            Target.transform.DOLocalRotate(new Vector3(10, -160, 0), 0.5f);
            Target.transform.DOLocalMove(new Vector3(2, 2, 6), 0.5f);
        }
        DOTween.To(() => Target.fieldOfView, (fov) => Target.fieldOfView = fov, 60, 1).SetEase(Ease.InOutSine).SetId(this).Play();
    }

    public void ShowUi()
    {
        GamingManager.Instance.Victory();
        BG.SetActive(false);
        // Kills the field-of-view tween, which was given this object as its id.
        DOTween.Kill((Component)this);
        transform.DOKill();
        PlayerController.Player.Animator.enabled = false;
        this.gameObject.SetActive(false);
    }
}
