/*
 * MoreGames and Exit only log an error through call, which inserts the _tag value and the method
 * name. For example, MoreGames logs a message beginning "[WOTools] Tools.MoreGames()".
 */
using UnityEngine;

namespace com.belranex.wo
{
    public static class Tools
    {
        private static string _tag = "WOTools"; 
        private static AndroidJavaObject plugin = new AndroidJavaObject("com.belranex.unity.wo.Tools");

        private static void call(string method)
        {
            Debug.LogError(string.Format("[{0}] Tools.{1}() is only valid for ChinaUnicom.", _tag, method));
        }

        public static void MoreGames()
        {
            call("MoreGames");
        }

        public static void Exit()
        {
            call("Exit");
        }
    }
}
