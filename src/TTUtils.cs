/*
 * Exposes process-wide values that the static constructor reads once: two operator codes from an
 * Android Java class, and the TTSettings asset loaded from Resources.
 */
using System;
using System.IO;
using UnityEngine;
using TE = System.Exception;

public static class TTUtils
{
    public const string AssetPath = "Assets/Resources/TTSettings.asset";
    public const string XmlPath = "Assets/Plugins/Android/AndroidManifest.xml";

    static Operator imsi = Operator.NONE; //IMSI
    static Operator imsi8 = Operator.NONE;//IMSI8

    static TTSettings settings = new TTSettings();

    static TTUtils()
    {
        AndroidJavaObject ttuobj = null;

        try
        {
            // Off Android, or when the Java class is missing, this throws; the error is logged and
            // IMSI and IMSI8 stay Operator.NONE.
            ttuobj = new AndroidJavaObject("com.belranex.unity.TTUtils");

            imsi = (Operator)ttuobj.CallStatic<int>("IMSIValue");
            imsi8 = (Operator)ttuobj.CallStatic<int>("IMSI8Value");
        }
        catch (TE te)
        {
            Debug.LogError(string.Format("[{0}] {1}", "TTUtils", te));
        }

        /////////////////////////////////////////////////////////

        try
        {
            // A failed load is logged and leaves settings at the instance created by its
            // initializer.
            settings = AssetUtility.Load<TTSettings>(
                Path.GetFileNameWithoutExtension(AssetPath)) ?? new TTSettings();
        }
        catch (TE te)
        {
            Debug.LogError(string.Format("[{0}] {1}", "TTUtils", te));
        }
    }

    public static Operator IMSI { get { return imsi; } }
    public static Operator IMSI8 { get { return imsi8; } }

    public static TTSettings Settings { get { return settings; } }
}
