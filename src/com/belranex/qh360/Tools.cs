/*
 * Creates a Java Tools object the first time the class is accessed; Exit hands its method name to
 * call, which only writes an error log naming that method.
 */
using UnityEngine;

namespace com.belranex.qh360
{
    public static class Tools
    {
        static AndroidJavaObject plugin;

        static Tools()
        {
            plugin = new AndroidJavaObject("com.belranex.unity.qh360.Tools");
        }

        static void call(string method)
        {
            Debug.LogError(string.Format("[QH360] Tools.{0}() is only valid for QH360.", method));
        }

        public static void Exit()
        {
            call("Exit");
        }
    }
}
