// Stand-in for the UI toolkit's tweens: a tween moves its factor from 0 to 1 over its duration on
// the engine clock, applies its value, and at the end stops and runs onFinished.
using System.Collections.Generic;
using UnityEngine;

public abstract class UITweener : UIWidgetContainer
{
    public enum Style
    {
        Once,
        Loop,
        PingPong
    }

    public static UITweener current;

    public Style style = Style.Once;
    public float delay;
    public float duration = 1f;
    public bool ignoreTimeScale = true;
    public List<EventDelegate> onFinished = new List<EventDelegate>();

    float _factor;
    float _amountPerDelta = 1f;
    float _delayLeft;

    protected virtual void Update()
    {
        float delta = ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
        if (_delayLeft > 0f)
        {
            _delayLeft -= delta;
            return;
        }
        float step = duration > 0f ? delta / duration : 1f;
        _factor += _amountPerDelta * step;
        if (style == Style.Loop && _factor > 1f) _factor -= (float)System.Math.Floor(_factor);
        else if (style == Style.PingPong && (_factor > 1f || _factor < 0f))
        {
            _factor = _factor > 1f ? 2f - _factor : -_factor;
            _amountPerDelta = -_amountPerDelta;
        }
        bool finished = style == Style.Once && (_factor >= 1f || _factor <= 0f);
        Sample(Mathf.Clamp01(_factor), finished);
        if (!finished) return;
        enabled = false;
        UITweener previous = current;
        current = this;
        try
        {
            EventDelegate.Execute(onFinished);
        }
        finally
        {
            current = previous;
        }
    }

    public void Sample(float factor, bool isFinished)
    {
        _factor = factor;
        // The factor goes to OnUpdate unchanged, so every tween in this stub is linear. NGUI first
        // passes it through the tween's easing method and animation curve.
        OnUpdate(factor, isFinished);
    }

    protected abstract void OnUpdate(float factor, bool isFinished);

    public void PlayForward()
    {
        Play(true);
    }

    public void PlayReverse()
    {
        Play(false);
    }

    public void Play(bool forward)
    {
        _amountPerDelta = forward ? Mathf.Abs(_amountPerDelta) : -Mathf.Abs(_amountPerDelta);
        _delayLeft = delay;
        enabled = true;
    }

    public void ResetToBeginning()
    {
        Sample(_amountPerDelta < 0f ? 1f : 0f, false);
        _delayLeft = delay;
    }

    // This copy's member: back to the start of a forward play.
    public void ResetToForwardBeginning()
    {
        _amountPerDelta = Mathf.Abs(_amountPerDelta);
        ResetToBeginning();
    }
}

public class TweenAlpha : UITweener
{
    public float from = 1f;
    public float to = 1f;

    public float value
    {
        get
        {
            UIRect rect = GetComponent<UIRect>();
            return rect != null ? rect.alpha : 1f;
        }
        set
        {
            UIRect rect = GetComponent<UIRect>();
            if (rect != null) rect.alpha = value;
        }
    }

    protected override void OnUpdate(float factor, bool isFinished)
    {
        value = Mathf.Lerp(from, to, factor);
    }
}

public class TweenPosition : UITweener
{
    public Vector3 from;
    public Vector3 to;

    public Vector3 value
    {
        get { return transform.localPosition; }
        set { transform.localPosition = value; }
    }

    protected override void OnUpdate(float factor, bool isFinished)
    {
        value = from * (1f - factor) + to * factor;
    }
}

public class TweenRotation : UITweener
{
    public Vector3 from;
    public Vector3 to;

    public Quaternion value
    {
        get { return transform.localRotation; }
        set { transform.localRotation = value; }
    }

    protected override void OnUpdate(float factor, bool isFinished)
    {
        Vector3 e = from * (1f - factor) + to * factor;
        value = Quaternion.Euler(e.x, e.y, e.z);
    }
}
