// Stand-in for NGUI's tweens: a UITweener runs from 0 to 1 (or back) over duration seconds after
// delay, once, and turns itself off at the end; TweenPosition moves the object's localPosition;
// UIPlayTween plays the tweens on its target.
using UnityEngine;

public class UITweener : MonoBehaviour
{
    public float delay;
    public float duration = 1f;

    float factor, start_time;
    bool forward = true, timing;

    void Update()
    {
        if (!timing) { timing = true; start_time = Time.time + delay; }
        if (Time.time < start_time) return;
        float step = duration > 0f ? Time.deltaTime / duration : 1f;
        factor = Mathf.Clamp01(factor + (forward ? step : -step));
        OnUpdate(factor);
        if (forward ? factor >= 1f : factor <= 0f) enabled = false;
    }

    protected virtual void OnUpdate(float factor) { }

    public void Play(bool forward)
    {
        this.forward = forward;
        timing = false;
        enabled = true;
    }

    public void ResetToBeginning()
    {
        timing = false;
        factor = forward ? 0f : 1f;
        OnUpdate(factor);
    }
}

public class TweenPosition : UITweener
{
    public Vector3 from;
    public Vector3 to;

    protected override void OnUpdate(float factor) { transform.localPosition = Vector3.LerpUnclamped(from, to, factor); }
}

public class UIPlayTween : MonoBehaviour
{
    public void Play(bool forward)
    {
        foreach (UITweener t in GetComponents<UITweener>()) t.Play(forward);
    }
}
