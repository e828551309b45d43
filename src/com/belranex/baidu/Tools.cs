/*
 * Pause and Exit pass their names to the private call helper. The Java Tools object is created on
 * first use of the class.
 */
using UnityEngine;

namespace com.belranex.baidu
{
    public static class Tools
    {
        private static AndroidJavaObject plugin = new AndroidJavaObject("com.belranex.unity.baidu.Tools");

        private static void call(string method)
        {
        }

        public static void Pause()
        {
            call("Pause");
        }

        public static void Exit()
        {
            call("Exit");
        }
    }
}
