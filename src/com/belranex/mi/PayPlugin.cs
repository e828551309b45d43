/*
 * Keeps one persistent component that owns the Java payment object and relays payment results to
 * handlers set by doPay. Awake wraps each Java result in a call to ExecuteOnMainThread, inherited
 * from TTMonoBehaviour. doPay must store the handlers before calling the Java pay method, because
 * the lambdas read those fields when a result arrives.
 */
using System;
using UnityEngine;

namespace com.belranex.mi
{
    public class PayPlugin : com.belranex.unity.TTMonoBehaviour
    {
        private static PayPlugin instance;
        private Callbacks callbacks;

        private Action<String> OnPaySuccessHandler;
        private Action<String, int, String> OnPayFailedHandler;
        private Action<String> OnPayCancelHandler;

        private AndroidJavaObject plugin;

        void Awake()
        {
            // The first instance is kept across scene loads. A duplicate removes itself and
            // returns before creating another Java object.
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
                OnPaySuccess = (code) => ExecuteOnMainThread(() => OnPaySuccessHandler(code)),
                OnPayFailed = (code, errorCode) => ExecuteOnMainThread(() => OnPayFailedHandler(code, errorCode, string.Empty)),
                OnPayCancel = (code) => ExecuteOnMainThread(() => OnPayCancelHandler(code))
            };

            plugin = new AndroidJavaObject("com.belranex.unity.mi.PayPlugin", callbacks);
        }

        private void doPay(string productCode, Action<String> OnPaySuccess, Action<String, int, String> OnPayFailed, Action<String> OnPayCancel)
        {
            OnPaySuccessHandler = OnPaySuccess;
            OnPayFailedHandler = OnPayFailed;
            OnPayCancelHandler = OnPayCancel;

            plugin.Call("pay", productCode);
        }

        public static void Pay(string productCode, Action<String> OnPaySuccess, Action<String, int, String> OnPayFailed, Action<String> OnPayCancel)
        {
            Debug.LogError("[Mi] PayPlugin.Pay() is only valid for Mi");
        }
    }
}
