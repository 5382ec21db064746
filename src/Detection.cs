using System;
using UnityEngine;

/// <summary>
/// 机型检测：刘海屏（安全区小于屏幕）上把按钮移进安全区。
/// </summary>
public static class Detection
{
    public enum DeviceType
    {
        Home,
        Ad,
        AdClose,
        Rate
    }

    public static bool IsNotch
    {
        get { return Screen.safeArea.width < Screen.width || Screen.safeArea.height < Screen.height; }
    }

    /// <summary>
    /// On a notched screen the element's screen point is moved inside the safe area.
    /// </summary>
    public static void DetectionDeviceModel(GameObject go, DeviceType type)
    {
        Camera cam = Camera.main;
        if (!IsNotch || cam == null)
        {
            return;
        }
        Rect safe = Screen.safeArea;
        Vector3 point = cam.WorldToScreenPoint(go.transform.position);
        point.x = Mathf.Clamp(point.x, safe.xMin, safe.xMax);
        point.y = Mathf.Clamp(point.y, safe.yMin, safe.yMax);
        go.transform.position = cam.ScreenToWorldPoint(point);
    }

    /// <summary>
    /// Runs the action when the screen's notch state is isNotch.
    /// </summary>
    public static void DetectionDeviceModel(GameObject go, Action action, bool isNotch)
    {
        if (IsNotch == isNotch)
        {
            action();
        }
    }
}
