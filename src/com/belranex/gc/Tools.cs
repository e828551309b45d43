/*
 * Exit creates a GameObject named CMGC_Exit that carries the CMGC_Exit component. It then calls
 * the Java exit method on the Android UI thread, passing that object name and the GameExitCallback
 * method name so the Java side can send its result back.
 */
using UnityEngine;

namespace com.belranex.gc
{
    public static class Tools
    {
        private static string _tag = "GCTools";
        private static AndroidJavaObject plugin = new AndroidJavaObject("cn.cmgame.billing.api.GamePayUnity");

        public static void Exit()
        {
            GameObject gameObject = new GameObject("CMGC_Exit");
            gameObject.AddComponent<CMGC_Exit>();

            AndroidJavaClass cls_UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject curActivity = cls_UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
            curActivity.Call("runOnUiThread", new AndroidJavaRunnable(() =>
            {
                plugin.CallStatic("exit", curActivity, "CMGC_Exit", "GameExitCallback");
            }));
        }
    }

}
