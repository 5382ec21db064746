using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// 通用工具：延时调用、抖动、按下缩放、随机间隔重复。
/// </summary>
public class MgrTool : MonoBehaviour
{
    public void YieldMethod(float delay, Action action)
    {
        StartCoroutine(IE_YieldMethod(delay, action));
    }

    IEnumerator IE_YieldMethod(float delay, Action action)
    {
        yield return new WaitForSeconds(delay);
        action();
    }

    /// <summary>
    /// A short shake of the object's rotation after the delay, ending where it started.
    /// </summary>
    public void TweenShake(GameObject go, float delay)
    {
        YieldMethod(delay, () => StartCoroutine(IE_Shake(go)));
    }

    IEnumerator IE_Shake(GameObject go)
    {
        Vector3 euler = go.transform.localEulerAngles;
        foreach (float angle in new float[] { 10, -10, 6, -6, 3, 0 })
        {
            if (go == null)
            {
                yield break;
            }
            go.transform.localRotation = Quaternion.Euler(euler.x, euler.y, euler.z + angle);
            yield return new WaitForSeconds(0.05f);
        }
    }

    /// <summary>
    /// Grows the object to scale times its size in half the duration, then back in the other half.
    /// </summary>
    public void TweenPress(GameObject go, float duration, float scale)
    {
        Vector3 origin = go.transform.localScale;
        TweenScale.Begin(go, duration / 2, origin * scale);
        YieldMethod(duration / 2, () =>
        {
            if (go != null)
            {
                TweenScale.Begin(go, duration / 2, origin);
            }
        });
    }

    /// <summary>
    /// Runs the action again and again after random waits between min and max seconds, while owner lives.
    /// </summary>
    public void RandomMethod(GameObject owner, Action action, float min, float max)
    {
        StartCoroutine(IE_RandomMethod(owner, action, min, max));
    }

    IEnumerator IE_RandomMethod(GameObject owner, Action action, float min, float max)
    {
        while (true)
        {
            yield return new WaitForSeconds(UnityEngine.Random.Range(min, max));
            if (owner == null)
            {
                yield break;
            }
            action();
        }
    }
}
