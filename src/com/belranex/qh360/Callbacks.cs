/*
 * Implements the Java callback interface named in the base constructor, so Java can invoke the
 * lowercase methods below by name. Each method forwards its arguments to the matching public
 * delegate, and drops the call if no delegate is assigned.
 */
using System;
using UnityEngine;

namespace com.belranex.qh360
{
    public class Callbacks : AndroidJavaProxy
    {
        public Action<String> OnPaySuccess;
        public Action<String, int> OnPayFailed;
        public Action<String> OnPayCancel;

        public Callbacks() : base("com.belranex.unity.qh360.Callbacks")
        {
        }

        void onPaySuccess(String code)
        {
            // A null delegate means no listener, and the Java call then returns without doing
            // anything.
            if (OnPaySuccess != null)
                OnPaySuccess(code);
        }

        void onPayFailed(String code, int errorCode)
        {
            if (OnPayFailed != null)
                OnPayFailed(code, errorCode);
        }

        void onPayCancel(String code)
        {
            if (OnPayCancel != null)
                OnPayCancel(code);
        }
    }
}
