/*
 * Shows a splash image on an object that persists across scene loads, counts down, and loads build
 * scene 1 additively in the background. Start drives the sequence: it applies a Style and runs the
 * countdown. It starts Load so the scene is prepared with activation held back, then activates it
 * and destroys the splash.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using Debug = DEBUG;

public class SplashScreen : MonoBehaviour
{
    [Serializable]
    public class Style
    {
        public Sprite FgSprite;
        public Color BgColor = Color.black;

        /// <summary>
        /// Sets as default.
        /// </summary>
        public void On(Style backup = null)
        {
            // Uses the static images copied in Awake, since a Style has no link to the component;
            // without a sprite it defers to backup, which gets no further fallback.
            if (FgSprite)
            {
                if (_bg) _bg.color = BgColor;
                if (_fg)
                {
                    _fg.color = Color.white;
                    _fg.sprite = FgSprite;
                    _fg.SetNativeSize();
                }
            }
            else if (backup != null)
            {
                backup.On();
            }
        }
    }

    public Image bg, fg;

    public Style CP_CHS;
    public Style CP_ENG;
    public Style SP;
    public Style CTCC;
    public Style MM;
    static Image _bg, _fg;

    AsyncOperation op;
    int duration = 3;

    void Awake()
    {
        DontDestroyOnLoad(gameObject);

        _bg = bg; _fg = fg;

        if (_bg) _bg.color = Color.black;
        if (_fg) { _fg.color = Color.black; _fg.sprite = null; }
    }

    IEnumerator Start()
    {
        this.init();

        if (_fg.sprite != null && duration > 0)
        {
            for (int i = 0; i < duration; ++i)
            {
                Debug.Log(string.Format("Splash: {0}", duration - i));

                // With duration 3, Load starts at i = 2, so the scene loads during the last second
                // of the countdown.
                if (i == duration - 1)
                {
                    StartCoroutine(this.Load());
                }

                yield return new WaitForSeconds(1f);
            }
        }

        if (op == null)
        {
            StartCoroutine(this.Load());
        }

        Debug.Log("Splash: 0");

        // With activation held, the async load stops at progress 0.9; op also stays null until
        // Load passes its end-of-frame wait.
        while (op == null || op.progress < 0.9f)
        {
            yield return new WaitForEndOfFrame();
        }

        op.allowSceneActivation = true;

        yield return new WaitForEndOfFrame();

        Destroy(gameObject);
    }

    void init()
    {
        CP_ENG.On();
    }

    IEnumerator Load()
    {
        yield return new WaitForEndOfFrame();

        op = Application.LoadLevelAdditiveAsync(1);
        op.allowSceneActivation = false;
    }
}
