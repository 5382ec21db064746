/*
 * Static helpers that start an NGUI tween of position, rotation, scale or alpha on a GameObject,
 * from its current value to a target. Each short overload plays once with no delay. Each full
 * overload gets or creates the tween through UITweener.Begin, sets from and to, then applies
 * easing, style and delay and makes the tween follow Time.timeScale. A duration of zero or less
 * snaps straight to the target.
 */
using UnityEngine;

public class MyTween : MonoBehaviour
{
    public static TweenPosition PositionPlay(GameObject go,
        float duration, Vector3 pos, UITweener.Method method)
    {
        return PositionPlay(go, duration, pos, method, UITweener.Style.Once, 0);
    }

    public static TweenPosition PositionPlay(GameObject go,
        float duration, Vector3 pos, UITweener.Method method,
        UITweener.Style style, float delay)
    {
        TweenPosition tween = UITweener.Begin<TweenPosition>(go, duration);
        // Starting from the current value lets a new tween carry on from wherever an earlier one
        // left the object.
        tween.from = tween.value;
        tween.to = pos;

        // A non-positive duration samples the end point (factor 1) at once and disables the tween,
        // so the object jumps to pos.
        if (duration <= 0.0f)
        {
            tween.Sample(1.0f, true);
            tween.enabled = false;
        }

        // These settings are applied even when the tween was disabled in the branch above.
        tween.method = method;
        tween.style = style;
        tween.delay = delay;
        // With ignoreTimeScale false, the tween slows or pauses along with Time.timeScale.
        tween.ignoreTimeScale = false;
        return tween;
    }


    public static TweenRotation RotationPlay(GameObject go,
        float duration, Quaternion rot, UITweener.Method method)
    {
        return RotationPlay(go, duration, rot, method, UITweener.Style.Once, 0);
    }

    public static TweenRotation RotationPlay(GameObject go,
        float duration, Quaternion rot, UITweener.Method method,
        UITweener.Style style, float delay)
    {
        TweenRotation tween = UITweener.Begin<TweenRotation>(go, duration);
        // Both ends are stored as Euler angles. eulerAngles reports values from 0 to 360, so a
        // target of -30 degrees becomes 330.
        tween.from = tween.value.eulerAngles;
        tween.to = rot.eulerAngles;

        if (duration <= 0.0f)
        {
            tween.Sample(1.0f, true);
            tween.enabled = false;
        }

        tween.method = method;
        tween.style = style;
        tween.delay = delay;
        tween.ignoreTimeScale = false;
        return tween;
    }

    public static TweenScale ScalePlay(GameObject go,
        float duration, Vector3 scale, UITweener.Method method)
    {
        return ScalePlay(go, duration, scale, method, UITweener.Style.Once, 0);
    }

    public static TweenScale ScalePlay(GameObject go,
        float duration, Vector3 scale, UITweener.Method method,
        UITweener.Style style, float delay)
    {
        TweenScale tween = UITweener.Begin<TweenScale>(go, duration);
        tween.from = tween.value;
        tween.to = scale;

        if (duration <= 0.0f)
        {
            // As with position, a zero duration sets the final scale at once.
            tween.Sample(1.0f, true);
            tween.enabled = false;
        }

        tween.method = method;
        tween.style = style;
        tween.delay = delay;
        tween.ignoreTimeScale = false;
        return tween;
    }

    public static TweenAlpha AlphaPlay(GameObject go,
        float duration, float alpha, UITweener.Method method)
    {
        return AlphaPlay(go, duration, alpha, method, UITweener.Style.Once, 0);
    }

    public static TweenAlpha AlphaPlay(GameObject go,
        float duration, float alpha, UITweener.Method method,
        UITweener.Style style, float delay)
    {
        TweenAlpha tween = UITweener.Begin<TweenAlpha>(go, duration);
        tween.from = tween.value;
        // Only the alpha value is tweened, from the current alpha to the given one.
        tween.to = alpha;

        if (duration <= 0.0f)
        {
            tween.Sample(1.0f, true);
            tween.enabled = false;
        }

        tween.method = method;
        tween.style = style;
        tween.delay = delay;
        tween.ignoreTimeScale = false;
        return tween;
    }
}
