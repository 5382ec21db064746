/*
 * Turns the 2D trigger and collision messages that a physics object receives into events other
 * scripts can subscribe to. Get adds the component only when it is missing, so any number of
 * subscribers share one instance per object. Each message handler passes the receiving object
 * first, then the other collider or the collision.
 */
using System;
using UnityEngine;

/// <summary>
/// 碰撞事件：把物体收到的 2D 触发和碰撞消息转成可订阅的事件。
/// </summary>
public class Collider2DEvent : MonoBehaviour
{
    public event Action<GameObject, Collider2D> Event_TriggerEnter2D;
    public event Action<GameObject, Collider2D> Event_TriggerStay2D;
    public event Action<GameObject, Collider2D> Event_TriggerExit2D;
    public event Action<GameObject, Collision2D> Event_ColliderEnter2D;
    public event Action<GameObject, Collision2D> Event_ColliderExit2D;

    /// <summary>
    /// Adds the component the first time only, so a second Get returns the same instance and keeps
    /// earlier subscriptions.
    /// </summary>
    public static Collider2DEvent Get(GameObject go)
    {
        Collider2DEvent e = go.GetComponent<Collider2DEvent>();
        if (e == null)
        {
            e = go.AddComponent<Collider2DEvent>();
        }
        return e;
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        // Without a subscriber the event is null and the message is dropped.
        if (Event_TriggerEnter2D != null) Event_TriggerEnter2D(gameObject, other);
    }

    void OnTriggerStay2D(Collider2D other)
    {
        if (Event_TriggerStay2D != null) Event_TriggerStay2D(gameObject, other);
    }

    void OnTriggerExit2D(Collider2D other)
    {
        if (Event_TriggerExit2D != null) Event_TriggerExit2D(gameObject, other);
    }

    void OnCollisionEnter2D(Collision2D other)
    {
        if (Event_ColliderEnter2D != null) Event_ColliderEnter2D(gameObject, other);
    }

    void OnCollisionExit2D(Collision2D other)
    {
        if (Event_ColliderExit2D != null) Event_ColliderExit2D(gameObject, other);
    }
}
