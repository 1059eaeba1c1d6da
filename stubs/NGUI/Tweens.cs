// Stand-in for NGUI's tweens: an enabled tween moves its value over frames (real time, so a paused
// game still animates its menus). At the end a Once tween disables itself, calls onFinished and sends
// callWhenFinished to eventReceiver; a Loop tween starts again, a PingPong tween turns back. Not NGUI's code.
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
    public enum Method { Linear, EaseIn, EaseOut, EaseInOut }
    public enum Style { Once, Loop, PingPong }

    public delegate void OnFinished(UITweener tween);

    public Method method = Method.Linear;
    public Style style = Style.Once;
    public float duration = 1f;
    public GameObject eventReceiver;
    public string callWhenFinished;
    public OnFinished onFinished;

    float factor;
    float direction = 1f;

    /// <summary>Plays towards "to" (forward) or back towards "from".</summary>
    public void Play(bool forward)
    {
        direction = forward ? 1f : -1f;
        enabled = true;
    }

    /// <summary>Back to the start of the current direction, showing that value.</summary>
    public void Reset()
    {
        factor = direction < 0 ? 1f : 0f;
        Begin();
        Sample(factor);
    }

    void Update()
    {
        if (factor == (direction > 0 ? 0f : 1f)) Begin();
        float end = direction > 0 ? 1f : 0f;
        factor = duration > 0 ? Mathf.Clamp01(factor + direction * Time.realDeltaTime / duration) : end;
        if (Mathf.Abs(factor - end) < 1e-4f) factor = end;
        Sample(factor);
        if (factor == end && style == Style.Loop) factor = 1f - end;
        else if (factor == end && style == Style.PingPong) direction = -direction;
        else if (factor == end)
        {
            enabled = false;
            if (onFinished != null) onFinished(this);
            if (eventReceiver != null && !string.IsNullOrEmpty(callWhenFinished))
                eventReceiver.SendMessage(callWhenFinished, this, SendMessageOptions.DontRequireReceiver);
        }
    }

    void Sample(float f)
    {
        const float pi = Mathf.PI;
        switch (method)
        {
            case Method.EaseIn: f = 1f - Mathf.Sin(0.5f * pi * (1f - f)); break;
            case Method.EaseOut: f = Mathf.Sin(0.5f * pi * f); break;
            case Method.EaseInOut: f = f - Mathf.Sin(f * 2f * pi) / (2f * pi); break;
        }
        OnUpdate(f);
    }

    /// <summary>Called when a run starts from its beginning.</summary>
    protected virtual void Begin() { }

    protected abstract void OnUpdate(float f);

    /// <summary>Adds or reuses the tween on go and plays it from the current value to "to".</summary>
    protected static T Begin<T>(GameObject go, float duration) where T : UITweener
    {
        T tween = go.GetComponent<T>() ?? go.AddComponent<T>();
        tween.duration = duration;
        tween.factor = 0f;
        tween.direction = 1f;
        tween.eventReceiver = null;
        tween.callWhenFinished = null;
        tween.onFinished = null;
        tween.enabled = true;
        return tween;
    }

    protected static T Finish<T>(T tween) where T : UITweener
    {
        if (tween.duration <= 0f)
        {
            tween.Sample(1f);
            tween.enabled = false;
        }
        return tween;
    }
}

public class TweenPosition : UITweener
{
    public Vector3 from, to;

    protected override void OnUpdate(float f) { transform.localPosition = from + (to - from) * f; }

    public static TweenPosition Begin(GameObject go, float duration, Vector3 pos)
    {
        var tween = Begin<TweenPosition>(go, duration);
        tween.from = go.transform.localPosition;
        tween.to = pos;
        return Finish(tween);
    }
}

public class TweenScale : UITweener
{
    public Vector3 from = Vector3.one, to = Vector3.one;

    protected override void OnUpdate(float f) { transform.localScale = from + (to - from) * f; }

    public static TweenScale Begin(GameObject go, float duration, Vector3 scale)
    {
        var tween = Begin<TweenScale>(go, duration);
        tween.from = go.transform.localScale;
        tween.to = scale;
        return Finish(tween);
    }
}

/// <summary>Fades the widget or panel on its object.</summary>
public class TweenAlpha : UITweener
{
    public float from = 1f, to = 1f;

    float alpha
    {
        get
        {
            var widget = GetComponent<UIWidget>();
            if (widget != null) return widget.alpha;
            var panel = GetComponent<UIPanel>();
            return panel != null ? panel.alpha : 1f;
        }
    }

    protected override void OnUpdate(float f)
    {
        float value = from + (to - from) * f;
        var widget = GetComponent<UIWidget>();
        if (widget != null) widget.alpha = value;
        var panel = GetComponent<UIPanel>();
        if (panel != null) panel.alpha = value;
    }

    public static TweenAlpha Begin(GameObject go, float duration, float alpha)
    {
        var tween = Begin<TweenAlpha>(go, duration);
        tween.from = tween.alpha;
        tween.to = alpha;
        return Finish(tween);
    }
}

/// <summary>Moves and scales its object from where "from" stood when the run began to where "to" stands.</summary>
public class TweenTransform : UITweener
{
    public Transform from, to;
    Vector3 startPosition, startScale = Vector3.one;

    protected override void Begin()
    {
        if (from == null) return;
        startPosition = from.position;
        startScale = from.localScale;
    }

    protected override void OnUpdate(float f)
    {
        if (to == null) return;
        transform.position = startPosition + (to.position - startPosition) * f;
        transform.localScale = startScale + (to.localScale - startScale) * f;
    }
}
