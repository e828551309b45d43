/*
 * Animates the field of view of this object's camera and of PlayerCamera to match the player's
 * state and sniper aiming, and toggles the scope overlay and crosshair with it. Changes arrive
 * through PlayerStateMonitor and three Messenger events subscribed in Awake and removed in
 * OnDestroy. Those handlers and the public Sight toggle all go through ChangeFov. The _sight flag
 * records whether the scope is up, and the static CurrentFixSniperScope holds FixSniperScope while
 * the scope shows and 1 otherwise.
 */
using System;
using DG.Tweening;
using UnityEngine;

public class FOVController : MonoBehaviour {

    public float FovDefault = 60f;
    public float FovStandUp = 30f;
    public float FovRunning = 70f;
    public float FovSniperScope = 10f;
    public float Duration = 0.3f;

    public Camera PlayerCamera;
    public GameObject CrossHair;
    public GameObject SniperScope;
    public AudioClip SniperScopeAudio;

    private Camera _mCamera;
    private bool _sight;

    public static float CurrentFixSniperScope { get; private set; }
    public float FixSniperScope = 0.25f;

    public static FOVController Instance { get; private set; }

    void Awake() {
        Instance = this;
        _mCamera = GetComponent<Camera>();
        PlayerStateMonitor.OnPlayerStateChanged += OnPlayerStateChanged;
        Messenger.AddListener("OnLastKillBySniper", OnLastKillBySniper);
        Messenger.AddListener<bool>("OnChangeWeapon", OnChangeWeapon);
        Messenger.AddListener<bool>("OnLookAtSomeone", MSG_OnLookAtSomeone);
        Messenger.MarkAsPermanent("OnLastKillBySniper");
        Messenger.MarkAsPermanent("OnChangeWeapon");
        Messenger.MarkAsPermanent("OnLookAtSomeone");

        // The inspector value is overwritten: with FovStandUp at 30, FovDefault becomes 40.
        FovDefault = FovStandUp + 10;
    }

    private void OnDestroy() {
        PlayerStateMonitor.OnPlayerStateChanged -= OnPlayerStateChanged;
        Messenger.RemoveListener("OnLastKillBySniper", OnLastKillBySniper);
        Messenger.RemoveListener<bool>("OnChangeWeapon", OnChangeWeapon);
        Messenger.RemoveListener<bool>("OnLookAtSomeone", MSG_OnLookAtSomeone);
    }

    private void MSG_OnLookAtSomeone(bool show) {
        if (PlayerController.WeaponsCtrl.ActiveSniper) {
            // Only a true event while scoped drops the scope; false events are ignored.
            if (show && _sight) {
                ChangeFov(FovStandUp);
                _sight = false;
            }
        }
    }

    private void OnLastKillBySniper() {
        ChangeFov(FovStandUp);
    }

    void OnChangeWeapon(bool changed) {
        if (PlayerController.PlayerState == PlayerState.StandUp && PlayerController.WeaponsCtrl.ActiveSniper) {
            if (changed) {
                return;
            }
            ChangeFov(FovStandUp);
            _sight = false;
        }
    }

    void OnPlayerStateChanged(PlayerState previous) {
        // Tweens carry this component as their id, so earlier transitions are stopped before they
        // can fight the new target.
        DOTween.Kill(this);
        switch (PlayerController.PlayerState) {
            case PlayerState.StandUp:
                if (PlayerController.WeaponsCtrl.ActiveWeapon && PlayerController.WeaponsCtrl.ActiveSniper) {
                    if (_sight) {
                        ChangeFov(FovSniperScope, true);
                    } else {
                        ChangeFov(FovStandUp);
                    }
                } else {
                    ChangeFov(FovStandUp);
                }
                break;
            case PlayerState.Running:
                // Null leaves the scope and crosshair as they are but still forces the factor to
                // 1.
                ChangeFov(FovRunning, null);
                break;
            default:
                ChangeFov(FovDefault);
                break;
        }
    }

    /// <summary>
    /// True shows the scope and hides the crosshair, false does the reverse, and null touches
    /// neither.
    /// </summary>
    void ChangeFov(float fovTarget, bool? showSniperScope = false) {
        if (showSniperScope != null) {
            SniperScope.SetActive(showSniperScope.Value);
            // Callers clear _sight only after calling here, so the sound plays both when the scope
            // opens and when it closes.
            if (SniperScopeAudio && _sight && PlayerController.WeaponsCtrl && PlayerController.WeaponsCtrl.ActiveWeapon && PlayerController.WeaponsCtrl.ActiveSniper) {
                AudioController.Instance.PlayAudioEffect(SniperScopeAudio);
            }
            CrossHair.SetActive(!showSniperScope.Value);
            CurrentFixSniperScope = showSniperScope.Value ? FixSniperScope : 1;
        } else {
            CurrentFixSniperScope = 1;
        }

        Action<Camera> changeFov = (_camera) => {
            // Skips a missing camera or one already at the target, so no redundant tween starts.
            if (!_camera || Math.Abs(_camera.fieldOfView - fovTarget) <= 0) {
                return;
            }
            DOTween.To(() => _camera.fieldOfView, (fov) => {
                _camera.fieldOfView = fov;
            }, fovTarget, Duration)
                .SetId(this)
                .SetEase(Ease.InOutSine).Play();
        };

        changeFov(_mCamera);
        changeFov(PlayerCamera);
    }


    public void Sight() {
        if (PlayerController.PlayerState != PlayerState.StandUp) {
            return;
        }
        if (!PlayerController.WeaponsCtrl.ActiveSniper) {
            return;
        }
        // Toggles the scope: closing restores FovStandUp, and opening sets _sight before ChangeFov
        // so the scope sound plays.
        if (_sight) {
            ChangeFov(FovStandUp);
            _sight = false;
        } else {
            _sight = true;
            ChangeFov(FovSniperScope, true);
        }
    }

}
