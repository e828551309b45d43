/*
 * Exit passes its name to call, which logs an error naming the method. The Java object is built on
 * first use of the class.
 */
using UnityEngine;

namespace com.belranex.mi
{
    public static class Tools
    {
        private static AndroidJavaObject plugin = new AndroidJavaObject("com.belranex.unity.mi.Tools");

        private static void call(string method)
        {
            Debug.LogError(string.Format("[Mi] Tools.{0}() is only valid for Mi.", method));
        }

        public static void Exit()
        {
            call("Exit");
        }
    }
}
