/*
 * Shows and hides UI pages with one of four transition styles chosen per page, and reports page
 * visibility through a static event. Show activates the page fully transparent and calls BeginShow
 * at once. After a delay, a coroutine runs the chosen transition, which ends by calling OnShow.
 * Hide calls OnHide first, then runs the transition backwards and deactivates the object when it
 * ends.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;

using Assets._Assets_.Scripts.Server;

using DG.Tweening;

using GameDataEditor;

using LitJson;

using UnityEngine;

using belranex;
using belranex.Actions;
using belranex.UI;
using belranex.PlayerModule;

public enum UITweenTypeDefine
{
    None,
    Special,
    Alpha,
    Scale,
}

public class BaseViewPage : MonoBehaviour
{

    public UITweenTypeDefine tweenType;

    private UITweenSpecial TweenSpecial;

    /// <summary>
    /// False from the start of Show or Hide until OnShow runs, so it is true only while the page is
    /// fully shown.
    /// </summary>
    public bool CanTransPage = false;

    public static event Action<bool, BaseViewPage> OnUIStateChanged;

    public void Show(float delay = 0.25f)
    {
        CanTransPage = false;
        gameObject.SetActive(true);
        // A zero-length alpha tween to 0 keeps the page invisible during the delay before its
        // transition.
        NGUIExtension._TweenAlpha(this.gameObject, false, 0, null);
        TweenSpecial = GetUITweenSpecial();
        StartCoroutine(ShowPage(delay));

        // BeginShow runs straight away, before the delay, so subclasses can prepare shared UI
        // ahead of the transition.
        BeginShow();
    }

    private IEnumerator ShowPage(float delay)
    {
        yield return new WaitForSeconds(delay);

        // With None no tween plays, so the page is made visible at once and OnShow runs directly.
        switch (tweenType)
        {
            case UITweenTypeDefine.None:
                NGUIExtension._TweenAlpha(this.gameObject, true, 0, null);
                OnShow();
                break;
            case UITweenTypeDefine.Special:
                NGUIExtension._TweenAlpha(this.gameObject, true, 0, null);
                TweenSpecial.Play(true, OnShow);
                break;
            case UITweenTypeDefine.Alpha:
                NGUIExtension._TweenAlpha(this.gameObject, true, 0.25f, OnShow);
                break;
            case UITweenTypeDefine.Scale:
                this.gameObject._TweenScale(true, OnShow);
                break;
        }
    }

    public virtual void BeginShow()
    {
    }

    /// <summary>
    /// Overrides must call this base so CanTransPage becomes true and listeners hear that the page
    /// is shown.
    /// </summary>
    public virtual void OnShow()
    {
        CanTransPage = true;

        if (OnUIStateChanged != null)
        {
            OnUIStateChanged(true, this);
        }
    }

    public void Hide()
    {
        CanTransPage = false;
        OnHide();
        switch (tweenType)
        {
            case UITweenTypeDefine.None:
                NGUIExtension._TweenAlpha(this.gameObject, false, 0, null);
                gameObject.SetActive(false);
                break;
            case UITweenTypeDefine.Special:
                // Uses the component fetched in Show, so this case relies on Show having run on
                // this page earlier.
                TweenSpecial.Play(false,
                    () =>
                    {
                        NGUIExtension._TweenAlpha(this.gameObject, false, 0, null);
                        gameObject.SetActive(false);
                    });
                break;
            case UITweenTypeDefine.Alpha:
                NGUIExtension._TweenAlpha(this.gameObject, false, 0.25f,
                    () =>
                    {
                        gameObject.SetActive(false);
                    });
                break;
            case UITweenTypeDefine.Scale:
                this.gameObject._TweenScale(false,
                    () =>
                    {
                        gameObject.SetActive(false);
                    });
                break;
        }
    }

    public virtual void OnHide()
    {
        if (OnUIStateChanged != null)
        {
            OnUIStateChanged(false, this);
        }
    }

    /// <summary>
    /// Reuses an existing UITweenSpecial or adds one, and calls Initialize on it every time before
    /// returning it.
    /// </summary>
    private UITweenSpecial GetUITweenSpecial()
    {
        var t = gameObject.GetComponent<UITweenSpecial>();
        if (t == null)
        {
            t = gameObject.AddComponent<UITweenSpecial>();
        }
        t.Initialize();
        return t;

    }

    /// <summary>
    /// Must be run with StartCoroutine. A null jsonString sends a plain GET. Otherwise the text
    /// goes as a UTF-8 body with a JSON content type, which WWW sends as a POST. The callback gets
    /// the finished WWW either way and must check it for errors itself.
    /// </summary>
    public IEnumerator restJson(string url, string jsonString, ServerCallback callback)
    {
        WWW www;
        if (jsonString == null)
        {
            www = new WWW(url);
            yield return www;
        }
        else
        {
            byte[] datas = Encoding.UTF8.GetBytes(jsonString);
            Dictionary<string, string> HeaderList = new Dictionary<string, string>();
            HeaderList.Add("Content-Type", "application/json");
            www = new WWW(url, datas, HeaderList);
            yield return www;
        }
        callback(www);
    }
}
