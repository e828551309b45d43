/*
 * Bridges a Java Callbacks interface into C# delegates. AndroidJavaProxy finds these private
 * methods by name when Java calls them. Each one forwards its arguments unchanged to the matching
 * public Action, and does nothing if that Action is null.
 */
using System;
using UnityEngine;

namespace com.belranex.oppo
{
    public class Callbacks : AndroidJavaProxy
    {
        public Action<String> OnPaySuccess;
        public Action<String, int> OnPayFailed;
        public Action<String> OnPayCancel;

        public Callbacks() : base("com.belranex.unity.oppo.Callbacks")
        { }

        private void onPaySuccess(String code)
        {
            if (OnPaySuccess != null)
            {
                OnPaySuccess(code);
            }
        }

        private void onPayFailed(String code, int errorCode)
        {
            if (OnPayFailed != null)
            {
                OnPayFailed(code, errorCode);
            }
        }

        private void onPayCancel(String code)
        {
            if (OnPayCancel != null)
            {
                OnPayCancel(code);
            }
        }
    }
}
