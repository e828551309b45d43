/*
 * Keeps one persistent component that owns the Java payment object and relays its results to
 * handlers supplied by the caller. Awake builds a Callbacks proxy and passes it to the Java
 * object's constructor. doPay stores the three handlers and then calls the Java pay method. Each
 * Java result starts a coroutine that invokes the stored handler after the current frame ends. The
 * handler fields are shared state, so a later doPay replaces the handlers for any payment still
 * pending.
 */
using System;
using System.Collections;
using UnityEngine;

namespace com.belranex.baidu
{
    public class PayPlugin : MonoBehaviour
    {
        private static PayPlugin instance;
        private Callbacks callbacks;

        private Action<String> OnPaySuccessHandler;
        private Action<String, int, String> OnPayFailedHandler;
        private Action<String> OnPayCancelHandler;

        private AndroidJavaObject plugin;

        void Awake()
        {
            // Only the first instance survives scene loads. A duplicate removes this component and
            // returns before it can create a second Java object.
            if (!instance)
            {
                instance = this;
                DontDestroyOnLoad(this);
            }
            else
            {
                Destroy(this);
                return;
            }

            callbacks = new Callbacks
            {
                OnPaySuccess = (code) => StartCoroutine(callOnPaySuccessHandler(code)),
                OnPayFailed = (code, errorCode) => StartCoroutine(callOnPayFailedHandler(code, errorCode)),
                OnPayCancel = (code) => StartCoroutine(callOnPayCancelHandler(code))
            };

            plugin = new AndroidJavaObject("com.belranex.unity.baidu.PayPlugin", callbacks);
        }

        private IEnumerator callOnPaySuccessHandler(String code)
        {
            yield return new WaitForEndOfFrame();
            OnPaySuccessHandler(code);
        }

        private IEnumerator callOnPayFailedHandler(String code, int errorCode)
        {
            yield return new WaitForEndOfFrame();
            // The failed handler takes a third string argument, which is always passed empty here.
            OnPayFailedHandler(code, errorCode, string.Empty);
        }

        private IEnumerator callOnPayCancelHandler(String code)
        {
            yield return new WaitForEndOfFrame();
            OnPayCancelHandler(code);
        }

        private void doPay(string propsId, string price, string title, Action<String> OnPaySuccess, Action<String, int, String> OnPayFailed, Action<String> OnPayCancel)
        {
            DEBUG.Log(string.Format("[Baidu][Pay][{0}][{1}][{2}]", propsId, price, title));

            OnPaySuccessHandler = OnPaySuccess;
            OnPayFailedHandler = OnPayFailed;
            OnPayCancelHandler = OnPayCancel;

            plugin.Call("pay", propsId, price, title);
        }

        public static void Pay(string propsId, string price, string title, Action<String> OnPaySuccess, Action<String, int, String> OnPayFailed, Action<String> OnPayCancel)
        {
            DEBUG.LogError("[Baidu] PayPlugin.Pay() is only valid for Baidu");
        }
    }
}
