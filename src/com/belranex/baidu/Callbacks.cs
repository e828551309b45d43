/*
 * Implements a Java callback interface so Java payment code can report results into C#. Each
 * incoming call is logged first, then passed to the matching public delegate if one is assigned.
 */
using System;
using UnityEngine;

namespace com.belranex.baidu
{
    public class Callbacks : AndroidJavaProxy
    {
        public Action<String> OnPaySuccess;
        public Action<String, int> OnPayFailed;
        public Action<String> OnPayCancel;

        public Callbacks() : base("com.belranex.unity.baidu.Callbacks")
        { }

        /// <summary>
        /// AndroidJavaProxy dispatches Java calls to these methods by name, so they can stay
        /// private but must keep these exact names and parameter types.
        /// </summary>
        private void onPaySuccess(String code)
        {
            DEBUG.Log(string.Format("[Baidu][onPaySuccess][{0}]", code));
            if (OnPaySuccess != null)
            {
                OnPaySuccess(code);
            }
        }

        private void onPayFailed(String code, int errorCode)
        {
            DEBUG.Log(string.Format("[Baidu][onPayFailed][{0}|{1}]", code, errorCode));
            if (OnPayFailed != null)
            {
                OnPayFailed(code, errorCode);
            }
        }

        private void onPayCancel(String code)
        {
            DEBUG.Log(string.Format("[Baidu][onPayCancel][{0}]", code));
            if (OnPayCancel != null)
            {
                OnPayCancel(code);
            }
        }
    }
}
