// Stand-in for DOTween (not the project's code): tweens of a transform's position and scale, of an
// image's alpha, and delayed calls, advanced each frame by one hidden persistent behaviour.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening;

public delegate void TweenCallback();

public enum Ease { Linear, OutBounce }

public class Tween
{
    internal Component target;
    internal float duration, elapsed;
    internal Action begin;
    internal Action<float> apply;
    internal TweenCallback onStart, onUpdate, onComplete;
    /// <summary>
    /// A tween without SetEase runs linearly here, while the default ease in DOTween is OutQuad.
    /// </summary>
    internal Ease ease;
    internal bool started, killed;

    public Tween OnStart(TweenCallback action) { onStart = action; return this; }
    public Tween OnUpdate(TweenCallback action) { onUpdate = action; return this; }
    public Tween OnComplete(TweenCallback action) { onComplete = action; return this; }
    public Tween SetEase(Ease ease) { this.ease = ease; return this; }

    // One frame; false once finished.
    internal bool Advance(float dt)
    {
        if (!started)
        {
            started = true;
            begin?.Invoke();
            onStart?.Invoke();
        }
        elapsed += dt;
        float p = duration > 0 ? Math.Min(1f, elapsed / duration) : 1f;
        apply?.Invoke(p >= 1f ? 1f : ease == Ease.OutBounce ? Bounce(p) : p);
        onUpdate?.Invoke();
        if (p < 1f || killed)
            return !killed;
        onComplete?.Invoke();
        return false;
    }

    static float Bounce(float x)
    {
        const float n = 7.5625f, d = 2.75f;
        if (x < 1f / d)
            return n * x * x;
        if (x < 2f / d)
            return n * (x -= 1.5f / d) * x + 0.75f;
        if (x < 2.5f / d)
            return n * (x -= 2.25f / d) * x + 0.9375f;
        return n * (x -= 2.625f / d) * x + 0.984375f;
    }
}

class TweenRunner : MonoBehaviour
{
    internal readonly List<Tween> tweens = new();

    // A tween whose target was destroyed is dropped.
    void Update()
    {
        foreach (var t in tweens.ToList())
            if (t.killed || !(t.target is null) && t.target == null || !t.Advance(Time.deltaTime))
                tweens.Remove(t);
    }
}

public static class TweenExtensions
{
    static TweenRunner runner;

    internal static Tween Add(Component target, float duration, Action begin, Action<float> apply)
    {
        if (runner == null)
        {
            var go = new GameObject("[DOTween]");
            UnityEngine.Object.DontDestroyOnLoad(go);
            runner = go.AddComponent<TweenRunner>();
        }
        var tween = new Tween { target = target, duration = duration, begin = begin, apply = apply };
        runner.tweens.Add(tween);
        return tween;
    }

    public static Tween DOMove(this Transform t, Vector3 to, float duration)
    {
        var from = Vector3.zero;
        return Add(t, duration, () => from = t.position, e => t.position = from + (to - from) * e);
    }

    // Uniform scale.
    public static Tween DOScale(this Transform t, float to, float duration)
    {
        var from = Vector3.zero;
        return Add(t, duration, () => from = t.localScale, e => t.localScale = from + (new Vector3(to, to, to) - from) * e);
    }

    public static Tween DOFade(this Image image, float to, float duration)
    {
        float from = 0;
        return Add(image, duration, () => from = image.color.a, e =>
        {
            var c = image.color;
            c.a = from + (to - from) * e;
            image.color = c;
        });
    }

    // Kills the tweens on this target, without callbacks.
    public static void DOKill(this Component target) => runner?.tweens.ForEach(t => t.killed |= t.target == target);
}

public static class DOVirtual
{
    /// <summary>
    /// This runs on scaled Time.deltaTime, while DelayedCall in DOTween ignores the time scale
    /// unless told otherwise.
    /// </summary>
    public static Tween DelayedCall(float delay, TweenCallback callback) => TweenExtensions.Add(null, delay, null, null).OnComplete(callback);
}
