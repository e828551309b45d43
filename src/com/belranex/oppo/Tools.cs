/*
 * Creates a Java Tools object the first time the class is touched; Exit passes its method name to
 * call, which only writes an error log naming that method.
 */
using UnityEngine;

namespace com.belranex.oppo
{
    public static class Tools
    {
        static AndroidJavaObject plugin;

        static Tools()
        {
            plugin = new AndroidJavaObject("com.belranex.unity.oppo.Tools");
        }

        static void call(string method)
        {
            Debug.LogError(string.Format("[OPPO] Tools.{0}() is only valid for OPPO.", method));
        }

        public static void Exit()
        {
            call("Exit");
        }
    }
}
