/*
 * MoreGames hands its name to call, which logs an error tagged EGameTools saying the method works
 * only for ChinaTelecom.
 */
using UnityEngine;

namespace com.belranex.egame
{
    public static class Tools
    {
        private static string _tag = "EGameTools";
        /// <summary>
        /// Created by the static initializer when Tools is first used, before MoreGames runs.
        /// </summary>
        private static AndroidJavaObject plugin = new AndroidJavaObject("com.belranex.unity.egame.Tools");

        private static void call(string method)
        {
            Debug.LogError(string.Format("[{0}] Tools.{1}() is only valid for ChinaTelecom.", _tag, method));
        }

        public static void MoreGames()
        {
            call("MoreGames");
        }
    }
}
