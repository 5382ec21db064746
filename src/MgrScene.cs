/*
 * Base for a scene's manager, which records whether the scene is locked. At Awake the lock follows
 * the purchase state from MgrUnlock. Subclasses can override Lock and Unlock to change what the
 * scene shows.
 */
using UnityEngine;

/// <summary>
/// 场景管理基类：记录锁定状态，场景开始时按购买状态锁定或解锁。
/// </summary>
public class MgrScene : MonoBehaviour
{
    /// <summary>
    /// Starts locked until Awake decides.
    /// </summary>
    private bool m_Lock = true;
    public bool _Lock { get { return m_Lock; } }

    void Awake()
    {
        if (App.MgrUnlock._IsUnlock)
        {
            Unlock();
        }
        else
        {
            Lock();
        }
    }

    public virtual void Lock()
    {
        m_Lock = true;
    }

    public virtual void Unlock()
    {
        m_Lock = false;
    }
}
