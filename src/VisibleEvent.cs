using System;
using UnityEngine;

/// <summary>
/// 可见事件：物体第一次进入镜头时通知订阅者。
/// </summary>
public class VisibleEvent : MonoBehaviour
{
    public event Action Event_BecameVisible;

    public static VisibleEvent Get(GameObject go)
    {
        VisibleEvent e = go.GetComponent<VisibleEvent>();
        if (e == null)
        {
            e = go.AddComponent<VisibleEvent>();
        }
        return e;
    }

    void OnBecameVisible()
    {
        if (Event_BecameVisible != null) Event_BecameVisible();
    }
}
