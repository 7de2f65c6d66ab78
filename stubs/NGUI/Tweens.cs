// Stand-in for the NGUI kit's tweens: TweenPosition, TweenScale and TweenRotation play from
// `from` to `to` over their duration and switch themselves off when done.
using AnimationOrTween;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
    public float duration = 1f;
    public Direction direction = Direction.Forward;
    float factor;

    // A tween waits to be played.
    protected UITweener() { SetEnabledQuietly(false); }

    public void PlayForward() => Play(Direction.Forward);

    public void PlayReverse() => Play(Direction.Reverse);

    void Play(Direction dir)
    {
        direction = dir;
        enabled = true;
    }

    public void ResetToBeginning()
    {
        factor = direction == Direction.Reverse ? 1f : 0f;
        Sample(factor);
    }

    void Update()
    {
        factor = Mathf.Clamp01(factor + (int)direction * Time.deltaTime / duration);
        Sample(factor);
        if (factor == (direction == Direction.Reverse ? 0f : 1f)) enabled = false;
    }

    protected abstract void Sample(float t);
}

public class TweenPosition : UITweener
{
    public Vector3 from, to;
    protected override void Sample(float t) => transform.localPosition = from + (to - from) * t;
}

public class TweenScale : UITweener
{
    public Vector3 from = Vector3.one, to = Vector3.one;
    protected override void Sample(float t) => transform.localScale = from + (to - from) * t;
}

public class TweenRotation : UITweener
{
    public Vector3 from, to;
    protected override void Sample(float t)
    {
        var e = from + (to - from) * t;
        transform.localRotation = Quaternion.Euler(e.x, e.y, e.z);
    }
}
