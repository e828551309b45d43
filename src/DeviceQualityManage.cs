/*
 * Applies a quality level to Unity's QualitySettings and reads the active level back as a
 * DeviceQuality value. SetQualityLevel checks GetQualityLevel first, so the frame rate reset and
 * the OnQualityChange broadcast happen only on a real change.
 */
using System;

using UnityEngine;
using UnityEngine.Rendering;
using belranex.UI;

using GameDataEditor;

using IxvoNix.Bullet;

using DG.Tweening;
using Facebook.Unity;
using UnityEngine.SceneManagement;

public class DeviceQualityManage{

    public DeviceQualityManage()
    {
        
    }

    public static void SetQualityLevel(DeviceQuality quality)
    {
        DeviceQuality? curQuality = GetQualityLevel();
        // A null current level means the active index matches no enum member, which also forces
        // the change.
        if (curQuality != quality || curQuality == null)
        {
            DEBUG.Log(string.Format("Quality is changed {0}->{1}.", curQuality, quality));
            QualitySettings.SetQualityLevel((int)quality, true);
            Application.targetFrameRate = 60;
            Messenger.Broadcast("OnQualityChange");
        }
    }

    public static DeviceQuality? GetQualityLevel()
    {
        int idx = QualitySettings.GetQualityLevel();
        if (Enum.IsDefined(typeof(DeviceQuality), idx))
            return (DeviceQuality)idx;
        else
            return null;
    }

}
