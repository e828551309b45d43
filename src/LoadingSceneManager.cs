/*
 * Drives the loading screen by starting an async load of the stored scene with activation held
 * back. Each frame, a displayed percentage moves up by one toward the real progress while the
 * chosen gun rotates. At 100 it allows the scene to activate. Once the optional Additional check
 * passes, or when there is none, it destroys itself after 0.2 seconds.
 */
using System.Collections.Generic;
using UnityEngine;
using Func = System.Func<bool>;

public partial class LoadingSceneManager : MonoBehaviour
{
    protected Vector3 Speed = new Vector3(0.0F, -180.0F, 0.0F);
    protected Vector3 Original = new Vector3(-90.0F, -180.0F, 0.0F);
    protected Vector3 Target = new Vector3(-90.0F, 0.0F, 0.0F);
    public UILabel Tips;
    public Func Additional;
    protected bool RealTime;
    public List<GameObject> Guns;
    public List<GameObject> Pages;
    private AsyncOperation _op;
    private bool _canExit;
    private Quaternion _from, _to;
    private int _displayProgress;
    private int _toProgress;
    private GameObject _progress;

    void Start()
    {
        _canExit = false;
        Additional = GlobalSettingManager.Instance.additional;
        Tips.text = GameManager.RandomTips();
        _from = Quaternion.Euler(Original);
        _to = Quaternion.Euler(Target);
        _progress.transform.localEulerAngles = Original;
        _displayProgress = _toProgress = 0;
        _op = Application.LoadLevelAsync(GlobalSettingManager.Instance.storeLoadSceneName);
        _op.allowSceneActivation = false;
    }

    void Update()
    {
        // Unity stops reporting progress at 0.9 while activation is held back, so 0.9 or more
        // counts as 100; for example, 0.45 gives 45.
        _toProgress = _op.progress >= 0.9F ? 100 : (int)(_op.progress * 100.0F);
        // The shown value climbs one point per frame, so reaching 100 takes at least 100 frames.
        if (_displayProgress < _toProgress) _displayProgress++;
        if (RealTime)
        {
            // In real-time mode the rotation maps 0 to 100 onto the Original to Target angles.
            _progress.transform.localRotation = Quaternion.Slerp(_from, _to, _displayProgress / 100.0F);
        }
        else
        {
            _progress.transform.Rotate(Speed * Time.deltaTime);
        }
        if (_displayProgress == 100)
        {
            _op.allowSceneActivation = true;
            if (Additional == null)
            {
                _canExit = true;
            }
            else
            {
                // Additional is polled each frame until it returns true. It is then cleared here
                // and in the global settings so it does not run again.
                if (Additional())
                {
                    Additional = null;
                    GlobalSettingManager.Instance.additional = null;
                    _canExit = true;
                }
            }
        }
        if (_canExit && _displayProgress == 100)
        {
            _canExit = false;
            PersistentCoroutine.Timer(0.2F, () => Destroy(gameObject)).Start();
        }
    }
}
