/*
 * Creates a single persistent component that builds the Java-side QH360 payment object and passes
 * it a Callbacks proxy. When Java reports success, failure or cancel, the proxy's delegates queue
 * the call through ExecuteOnMainThread, which then runs the handlers doPay stored most recently.
 * Failures get an empty string as the third argument. The public static Pay method only writes an
 * error log.
 */
using com.belranex.unity;
using System;
using UnityEngine;

namespace com.belranex.qh360
{
    public class PayPlugin : TTMonoBehaviour
    {
        static PayPlugin instance;

        Callbacks callbacks;

        Action<String> OnPaySuccessHandler;
        Action<String, int, String> OnPayFailedHandler;
        Action<String> OnPayCancelHandler;

        AndroidJavaObject plugin;

        void Awake()
        {
            // Only the first instance is kept across scene loads. A duplicate destroys this
            // component and returns early, so no second proxy or Java object exists.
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
                OnPaySuccess = (code) =>
                {
                    // Java invokes the proxy off the main thread, so the handler runs later from
                    // ExecuteOnMainThread.
                    ExecuteOnMainThread(() =>
                    {
                        OnPaySuccessHandler(code);
                    });
                },
                OnPayFailed = (code, errorCode) =>
                {
                    ExecuteOnMainThread(() =>
                    {
                        // The Java side gives only a code and an error code, so an empty string
                        // fills the message parameter.
                        OnPayFailedHandler(code, errorCode, String.Empty);
                    });
                },
                OnPayCancel = (code) =>
                {
                    ExecuteOnMainThread(() =>
                    {
                        OnPayCancelHandler(code);
                    });
                }
            };

            plugin = new AndroidJavaObject("com.belranex.unity.qh360.PayPlugin", callbacks);
        }

        void doPay(string id, string price, string name, Action<String> OnPaySuccess, Action<String, int, String> OnPayFailed, Action<String> OnPayCancel)
        {
            // Each call replaces all three handlers. The lambdas built in Awake read these fields
            // when they run, so results always reach the latest caller.
            OnPaySuccessHandler = OnPaySuccess;
            OnPayFailedHandler = OnPayFailed;
            OnPayCancelHandler = OnPayCancel;

            plugin.Call("pay", id, price, name);
        }

        public static void Pay(String id, String price, String name, Action<String> OnPaySuccess, Action<String, int, String> OnPayFailed, Action<String> OnPayCancel)
        {
            Debug.LogError("[QH360] PayPlugin.Pay() is only valid for QH360");
        }
    }
}
