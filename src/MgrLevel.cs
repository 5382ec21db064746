/*
 * Loads a scene by name through a coroutine on the App object, optionally after a delay in
 * seconds.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// 场景加载：延时后加载场景，Async 类型异步加载，Cache 类型先释放未使用的资源；淡入淡出只是画面效果。
/// </summary>
public class MgrLevel : MonoBehaviour
{
    public void Load(string name, float delay, LoadType type)
    {
        StartCoroutine(IE_Load(name, delay, type));
    }

    IEnumerator IE_Load(string name, float delay, LoadType type)
    {
        // The coroutine runs up to its first yield inside Load, so with a delay of zero or less
        // the load starts before Load returns.
        if (delay > 0)
        {
            yield return new WaitForSeconds(delay);
        }
        // Only these two load types free unused assets first.
        if (type == LoadType.LoadingCacheStreamFadeAsync || type == LoadType.LoadingCacheStreamFadeInAsync)
        {
            Resources.UnloadUnusedAssets();
        }
        // Default loads synchronously; every other type loads asynchronously.
        if (type == LoadType.Default)
        {
            SceneManager.LoadScene(name);
        }
        else
        {
            SceneManager.LoadSceneAsync(name);
        }
    }
}
