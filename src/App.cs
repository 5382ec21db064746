/*
 * Gives global access to managers, each of them a component on one shared "App" object. Each
 * property goes through Get, which creates that object and then the component the first time they
 * are needed. MgrScene is different: it is searched for in the loaded scene each time.
 */
using UnityEngine;

/// <summary>
/// 全局入口：管理器都是一个 "App" 物体上的组件，第一次使用时创建，属于当前场景：切换场景时随场景销毁（音效也随之停止），下次使用时重新创建。
/// </summary>
public static class App
{
    private static GameObject m_App;

    public static MgrAudio MgrAudio { get { return Get<MgrAudio>(); } }
    public static MgrTool MgrTool { get { return Get<MgrTool>(); } }
    public static MgrLevel MgrLevel { get { return Get<MgrLevel>(); } }
    public static MgrConfig MgrConfig { get { return Get<MgrConfig>(); } }
    public static MgrUnlock MgrUnlock { get { return Get<MgrUnlock>(); } }
    public static MgrPrefab MgrPrefab { get { return Get<MgrPrefab>(); } }

    /// <summary>
    /// The loaded scene's own manager.
    /// </summary>
    public static MgrScene MgrScene { get { return Object.FindObjectOfType<MgrScene>(); } }

    private static T Get<T>() where T : Component, new()
    {
        // Unity's == counts a destroyed object as null, so a destroyed App object is made again
        // here.
        if (m_App == null)
        {
            m_App = new GameObject("App");
        }
        T mgr = m_App.GetComponent<T>();
        if (mgr == null)
        {
            mgr = m_App.AddComponent<T>();
        }
        return mgr;
    }
}
