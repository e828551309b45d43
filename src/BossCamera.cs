/*
 * Plays a boss animation on a separate camera, framed by two camera fades. BeginAni stores the
 * animator state name and hands ChangeToTarget to CameraFade.ChangeCamera. ChangeToTarget swaps
 * cameras, hides the gaming UI, freezes enemies and polls until the animator reports a clip. It
 * then schedules EndAni after that clip's length. EndAni fades back to ChangeToSource, which
 * restores the saved state and deactivates this object.
 */
using System;
using UnityEngine;

public class BossCamera : MonoBehaviour
{
    public Camera Source;
    public Animator Target;
    public GameObject BG;
    private bool isPresetEnemy;

    public void BeginAni(string path)
    {
        this._path = path;
        Target.gameObject.SetActive(false);
        Target.enabled = false;
        base.gameObject.SetActive(true);
        base.GetComponent<CameraFade>().ChangeCamera(new Action(ChangeToTarget), 0.5f);
    }

    private void ChangeToTarget()
    {
        Target.gameObject.SetActive(true);
        Source.gameObject.SetActive(false);
        GamingManager.Instance.UIManager.Gaming.alpha = 0f;
        BG.SetActive(true);
        Target.enabled = true;
        Target.Play(_path);
        // The previous flag is saved so that ChangeToSource can put it back after the animation
        // forces it to true.
        isPresetEnemy = AgentEnemy.IsPresetEnemy;
        AgentEnemy.IsPresetEnemy = true;
        AgentEnemy.CanMove = false;
        base.InvokeRepeating("BeginTime", 0f, 0.01f);
    }

    private void BeginTime()
    {
        // Clip info can be empty on the frame Play is called, so the 0.01 s poll waits until a
        // clip is reported before timing the end.
        if (Target.GetCurrentAnimatorClipInfo(0).Length > 0)
        {
            base.CancelInvoke("BeginTime");
            base.Invoke("EndAni", Target.GetCurrentAnimatorClipInfo(0)[0].clip.length);
        }
    }

    private void EndAni()
    {
        base.GetComponent<CameraFade>().ChangeCamera(new Action(ChangeToSource), 0.5f);
    }

    private void ChangeToSource()
    {
        AgentEnemy.IsPresetEnemy = isPresetEnemy;
        AgentEnemy.CanMove = true;
        Source.gameObject.SetActive(true);
        Target.gameObject.SetActive(false);
        GamingManager.Instance.UIManager.Gaming.alpha = 1f;
        BG.SetActive(false);
        base.gameObject.SetActive(false);
    }

    private string _path;
}
