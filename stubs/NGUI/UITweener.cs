// NGUI stand-in: the tweens. A tween runs while enabled, from its current factor toward `to` (forward) or `from`
// (reverse), eased by `method`, after `delay`; a Once tween disables itself at the end.
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
    public enum Method { Linear, EaseIn, EaseOut, EaseInOut, BounceIn, BounceOut }
    public enum Style { Once, Loop, PingPong }

    public Method method = Method.Linear;
    public Style style = Style.Once;
    public float delay;
    public float duration = 1;
    public bool ignoreTimeScale = true;

    float m_Factor, m_Direction = 1, m_StartAt = -1;

    void OnEnable() { m_StartAt = -1; }

    void Update()
    {
        if (m_StartAt < 0) m_StartAt = Time.time + delay;
        if (Time.time < m_StartAt) return;
        m_Factor += (duration > 0 ? Time.deltaTime / duration : 1) * m_Direction;
        if (style == Style.Loop && m_Factor > 1) m_Factor -= 1;
        else if (style == Style.PingPong && (m_Factor > 1 || m_Factor < 0))
        {
            m_Factor = m_Factor > 1 ? 2 - m_Factor : -m_Factor;
            m_Direction = -m_Direction;
        }
        else if (style == Style.Once && (m_Factor >= 1 || m_Factor <= 0))
        {
            m_Factor = Mathf.Clamp01(m_Factor);
            Sample(m_Factor, true);
            enabled = false;
            return;
        }
        Sample(m_Factor, false);
    }

    public void Sample(float factor, bool isFinished)
    {
        float f = Mathf.Clamp01(factor);
        switch (method)
        {
            case Method.EaseIn: f = 1 - Mathf.Sin(0.5f * Mathf.PI * (1 - f)); break;
            case Method.EaseOut: f = Mathf.Sin(0.5f * Mathf.PI * f); break;
            case Method.EaseInOut: f = f - Mathf.Sin(2 * Mathf.PI * f) / (2 * Mathf.PI); break;
            case Method.BounceIn: f = 1 - Bounce(1 - f); break;
            case Method.BounceOut: f = Bounce(f); break;
        }
        OnUpdate(f, isFinished);
    }

    static float Bounce(float f)
    {
        if (f < 1 / 2.75f) return 7.5625f * f * f;
        if (f < 2 / 2.75f) { f -= 1.5f / 2.75f; return 7.5625f * f * f + 0.75f; }
        if (f < 2.5f / 2.75f) { f -= 2.25f / 2.75f; return 7.5625f * f * f + 0.9375f; }
        f -= 2.625f / 2.75f;
        return 7.5625f * f * f + 0.984375f;
    }

    protected abstract void OnUpdate(float factor, bool isFinished);

    public void PlayForward() => Play(1);
    public void PlayReverse() => Play(-1);
    void Play(float direction)
    {
        m_Direction = direction;
        if (enabled) return;
        m_StartAt = -1;
        enabled = true;
    }

    public static T Begin<T>(GameObject go, float duration) where T : UITweener, new()
    {
        T comp = go.GetComponent<T>() ?? go.AddComponent<T>();
        comp.duration = duration;
        comp.style = Style.Once;
        comp.m_Factor = 0;
        comp.m_Direction = 1;
        comp.m_StartAt = -1;
        comp.enabled = true;
        return comp;
    }

    /// <summary>After a Begin: a zero duration snaps to the target and leaves the tween off.</summary>
    protected static T Snap<T>(T comp, float duration) where T : UITweener
    {
        if (duration <= 0)
        {
            comp.Sample(1, true);
            comp.enabled = false;
        }
        return comp;
    }
}

/// <summary>A tween of a vector between from and to.</summary>
public abstract class TweenVector : UITweener
{
    public Vector3 from, to;
    public abstract Vector3 value { get; set; }
    protected override void OnUpdate(float f, bool isFinished) => value = from * (1 - f) + to * f;

    protected static T Begin<T>(GameObject go, float duration, Vector3 target) where T : TweenVector, new()
    {
        T comp = Begin<T>(go, duration);
        comp.from = comp.value;
        comp.to = target;
        return Snap(comp, duration);
    }
}

public class TweenPosition : TweenVector
{
    public override Vector3 value { get { return transform.localPosition; } set { transform.localPosition = value; } }
    public static TweenPosition Begin(GameObject go, float duration, Vector3 pos) => Begin<TweenPosition>(go, duration, pos);
}

public class TweenScale : TweenVector
{
    public TweenScale() { from = to = Vector3.one; }
    public override Vector3 value { get { return transform.localScale; } set { transform.localScale = value; } }
    public static TweenScale Begin(GameObject go, float duration, Vector3 scale) => Begin<TweenScale>(go, duration, scale);
}

/// <summary>Rotation tweens through Euler angles: from and to are angles.</summary>
public class TweenRotation : UITweener
{
    public Vector3 from, to;
    public Quaternion value { get { return transform.localRotation; } set { transform.localRotation = value; } }
    protected override void OnUpdate(float f, bool isFinished) => value = Quaternion.Euler(from * (1 - f) + to * f);
    public static TweenRotation Begin(GameObject go, float duration, Quaternion rot)
    {
        TweenRotation comp = Begin<TweenRotation>(go, duration);
        comp.from = comp.value.eulerAngles;
        comp.to = rot.eulerAngles;
        return Snap(comp, duration);
    }
}

/// <summary>Alpha of the object's UI widget, else of its SpriteRenderer.</summary>
public class TweenAlpha : UITweener
{
    public float from = 1, to = 1;
    public float value
    {
        get
        {
            UIWidget w = GetComponent<UIWidget>();
            if (w != null) return w.alpha;
            SpriteRenderer s = GetComponent<SpriteRenderer>();
            return s != null ? s.color.a : 1;
        }
        set
        {
            UIWidget w = GetComponent<UIWidget>();
            SpriteRenderer s = GetComponent<SpriteRenderer>();
            if (w != null) w.alpha = value;
            else if (s != null) s.color = new Color(s.color.r, s.color.g, s.color.b, value);
        }
    }
    protected override void OnUpdate(float f, bool isFinished) => value = from * (1 - f) + to * f;
    public static TweenAlpha Begin(GameObject go, float duration, float alpha)
    {
        TweenAlpha comp = Begin<TweenAlpha>(go, duration);
        comp.from = comp.value;
        comp.to = alpha;
        return Snap(comp, duration);
    }
}
