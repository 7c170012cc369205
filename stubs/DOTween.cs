// Stand-in for DOTween (DG.Tweening): tweens that really run frame by frame, driven by the host's frame loop. Only the members the game calls.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public enum Ease { Linear, OutBack, InBack, OutQuad }
    public enum RotateMode { Fast, FastBeyond360, LocalAxisAdd }
    public delegate void TweenCallback();

    public abstract class Tween
    {
        internal object target;
        internal float delay, duration, delayElapsed, elapsed;
        internal int loops = 1, completedLoops;
        internal Ease ease = Ease.OutQuad;
        internal bool playing = true, killed, started, inSequence;

        internal virtual float Duration => duration;
        internal int LoopCount => loops < 0 ? 1 : Math.Max(1, loops);
        internal float SlotLength => delay + Duration * LoopCount;

        internal bool TargetGone
        {
            get
            {
                if (!(target is UnityEngine.Object o)) return false;
                if (o == null) return true;
                return o is Component c && !ReferenceEquals(c.gameObject, null) && c.gameObject == null;
            }
        }

        internal abstract void Capture();
        // frac: raw time fraction inside the current loop; atEnd: write the exact end of the loop.
        internal abstract void RenderLoop(float frac, bool atEnd);
        internal virtual void OnNewLoop() { }

        internal void EnsureStarted() { if (!started) { started = true; if (!TargetGone) Capture(); } }

        internal static float Evaluate(Ease e, float t)
        {
            const float s = 1.70158f;
            switch (e)
            {
                case Ease.Linear: return t;
                case Ease.InBack: return t * t * ((s + 1f) * t - s);
                case Ease.OutBack: t -= 1f; return t * t * ((s + 1f) * t + s) + 1f;
                default: return -t * (t - 2f);
            }
        }

        // Standalone advance by one frame.
        internal void Advance(float dt)
        {
            if (TargetGone) { killed = true; DOTween.tweens.Remove(this); return; }
            if (delayElapsed < delay)
            {
                delayElapsed += dt;
                if (delayElapsed < delay) return;
                dt = delayElapsed - delay;
                delayElapsed = delay;
            }
            EnsureStarted();
            elapsed += dt;
            float d = Duration;
            if (loops < 0 && d > 0f && elapsed > d * 1000f) elapsed %= d;
            while (!killed)
            {
                if (d <= 0f || elapsed >= d)
                {
                    RenderLoop(1f, true);
                    completedLoops++;
                    if (d <= 0f || (loops >= 0 && completedLoops >= LoopCount)) { Kill(false); return; }
                    elapsed -= d;
                    OnNewLoop();
                }
                else { RenderLoop(elapsed / d, false); return; }
            }
        }

        // Played as a child of a sequence: local is the time after the child's own delay.
        internal void ChildGoto(float local, bool atEnd)
        {
            EnsureStarted();
            float d = Duration;
            if (atEnd || d <= 0f) RenderLoop(1f, true);
            else RenderLoop((local % d) / d, false);
        }

        internal void Rewind(bool includeDelay)
        {
            delayElapsed = includeDelay ? 0f : delay;
            elapsed = 0f;
            completedLoops = 0;
            OnNewLoop();
            if (started) RenderLoop(0f, false);
        }

        public void Kill(bool complete = false)
        {
            if (killed) return;
            if (complete) { EnsureStarted(); RenderLoop(1f, true); }
            killed = true;
            DOTween.tweens.Remove(this);
        }

        public void Pause() { playing = false; }
        public bool IsPlaying() { return !killed && playing; }
    }

    public class Tweener : Tween
    {
        // prop: 0 position, 1 localPosition, 2 localScale, 3 eulerAngles, 4 localEulerAngles
        // mode: 0 absolute, 1 add to start, 2 shortest angle per axis
        internal Transform tr;
        internal int prop, axis = -1, mode;
        internal Vector3 start, end, arg;
        internal Vector3[] shake;
        internal bool snap;

        internal Tweener(Transform t, int prop, int axis, Vector3 arg, float dur, int mode = 0)
        {
            tr = t; target = t; this.prop = prop; this.axis = axis; this.arg = arg; duration = dur; this.mode = mode;
            DOTween.tweens.Add(this);
        }

        static float C(Vector3 v, int i) => i == 0 ? v.x : i == 1 ? v.y : v.z;
        static Vector3 With(Vector3 v, int i, float f) => new Vector3(i == 0 ? f : v.x, i == 1 ? f : v.y, i == 2 ? f : v.z);

        Vector3 Read()
        {
            switch (prop)
            {
                case 0: return tr.position;
                case 1: return tr.localPosition;
                case 2: return tr.localScale;
                case 3: return tr.eulerAngles;
                default: return tr.localEulerAngles;
            }
        }

        void Write(Vector3 v)
        {
            if (axis >= 0) v = With(Read(), axis, C(v, axis));
            switch (prop)
            {
                case 0: tr.position = v; break;
                case 1: tr.localPosition = v; break;
                case 2: tr.localScale = v; break;
                case 3: tr.eulerAngles = v; break;
                default: tr.localEulerAngles = v; break;
            }
        }

        internal override void Capture()
        {
            start = Read();
            if (mode == 1) end = start + arg;
            else end = axis >= 0 ? With(start, axis, C(arg, axis)) : arg;
            if (mode == 2)
                for (int i = 0; i < 3; i++)
                {
                    float diff = (C(end, i) - C(start, i)) % 360f;
                    if (diff > 180f) diff -= 360f; else if (diff < -180f) diff += 360f;
                    start = With(start, i, C(end, i) - diff);
                }
        }

        internal override void RenderLoop(float frac, bool atEnd)
        {
            if (TargetGone) return;
            if (shake != null)
            {
                if (atEnd) { Write(start); return; }
                float s = Math.Clamp(Evaluate(ease, frac), 0f, 1f) * (shake.Length - 1);
                int i = Math.Min((int)s, shake.Length - 2);
                Vector3 v = start + shake[i] + (shake[i + 1] - shake[i]) * (s - i);
                if (snap) v = new Vector3(MathF.Round(v.x), MathF.Round(v.y), MathF.Round(v.z));
                Write(v);
                return;
            }
            Write(atEnd ? end : start + (end - start) * Evaluate(ease, frac));
        }
    }

    public class Sequence : Tween
    {
        class Entry { public Tween tw; public TweenCallback cb; public bool done; }
        readonly List<Entry> entries = new List<Entry>();

        internal Sequence() { ease = Ease.Linear; DOTween.tweens.Add(this); }

        internal override float Duration
        {
            get { float d = 0f; foreach (var e in entries) if (e.tw != null) d += e.tw.SlotLength; return d; }
        }

        public Sequence Append(Tween t)
        {
            if (t == null || t == this) return this;
            DOTween.tweens.Remove(t);
            t.inSequence = true;
            if (killed) { t.killed = true; return this; }
            entries.Add(new Entry { tw = t });
            return this;
        }

        public Sequence AppendCallback(TweenCallback cb)
        {
            if (!killed && cb != null) entries.Add(new Entry { cb = cb });
            return this;
        }

        internal override void Capture() { }
        internal override void OnNewLoop() { foreach (var e in entries) e.done = false; }

        internal override void RenderLoop(float frac, bool atEnd)
        {
            float total = Duration;
            float t = atEnd ? total : Math.Clamp(Evaluate(ease, frac), 0f, 1f) * total;
            float at = 0f;
            for (int i = 0; i < entries.Count; i++)
            {
                var e = entries[i];
                if (t < at) break;
                if (e.cb != null)
                {
                    if (!e.done) { e.done = true; try { e.cb(); } catch (Exception ex) { Engine.Fail(ex); } if (killed && !atEnd) return; }
                    continue;
                }
                float slot = e.tw.SlotLength;
                if (!e.done && !e.tw.killed)
                {
                    float local = t - at - e.tw.delay;
                    if (atEnd || t >= at + slot) { e.tw.ChildGoto(slot - e.tw.delay, true); e.done = true; }
                    else if (local >= 0f) e.tw.ChildGoto(local, false);
                }
                at += slot;
            }
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease e) where T : Tween { if (t != null) t.ease = e; return t; }
        public static T SetDelay<T>(this T t, float delay) where T : Tween { if (t != null) t.delay = delay; return t; }
        public static T SetLoops<T>(this T t, int loops) where T : Tween { if (t != null) t.loops = loops; return t; }
    }

    public static class ShortcutExtensions
    {
        static Vector3 V(float f) => new Vector3(f, f, f);

        public static Tweener DOMove(this Transform t, Vector3 to, float dur) => new Tweener(t, 0, -1, to, dur);
        public static Tweener DOMoveX(this Transform t, float to, float dur) => new Tweener(t, 0, 0, V(to), dur);
        public static Tweener DOMoveY(this Transform t, float to, float dur) => new Tweener(t, 0, 1, V(to), dur);
        public static Tweener DOLocalMoveX(this Transform t, float to, float dur) => new Tweener(t, 1, 0, V(to), dur);
        public static Tweener DOLocalMoveY(this Transform t, float to, float dur) => new Tweener(t, 1, 1, V(to), dur);
        public static Tweener DOScale(this Transform t, Vector3 to, float dur) => new Tweener(t, 2, -1, to, dur);
        public static Tweener DOScale(this Transform t, float to, float dur) => new Tweener(t, 2, -1, V(to), dur);
        public static Tweener DOScaleX(this Transform t, float to, float dur) => new Tweener(t, 2, 0, V(to), dur);
        public static Tweener DOScaleY(this Transform t, float to, float dur) => new Tweener(t, 2, 1, V(to), dur);

        public static Tweener DORotate(this Transform t, Vector3 endValue, float dur, RotateMode mode = RotateMode.Fast)
        {
            if (mode == RotateMode.LocalAxisAdd) return new Tweener(t, 4, -1, endValue, dur, 1);
            return new Tweener(t, 3, -1, endValue, dur, mode == RotateMode.Fast ? 2 : 0);
        }

        public static Tweener DOShakePosition(this Transform t, float duration, float strength, int vibrato = 10, float randomness = 90, bool snapping = false, bool fadeOut = true)
            => Shake(new Tweener(t, 0, -1, Vector3.zero, duration), new Vector3(strength, strength, 0f), vibrato, randomness, fadeOut, snapping);

        public static Tweener DOShakeRotation(this Transform t, float duration, Vector3 strength, int vibrato = 10, float randomness = 90, bool fadeOut = true)
            => Shake(new Tweener(t, 3, -1, Vector3.zero, duration), strength, vibrato, randomness, fadeOut, false);

        public static Tweener DOShakeScale(this Transform t, float duration, float strength, int vibrato = 10, float randomness = 90, bool fadeOut = true)
            => Shake(new Tweener(t, 2, -1, Vector3.zero, duration), V(strength), vibrato, randomness, fadeOut, false);

        // Offsets around the start value: first and last are zero, so the shake ends exactly at its start.
        static Tweener Shake(Tweener tw, Vector3 strength, int vibrato, float randomness, bool fadeOut, bool snap)
        {
            int n = Math.Max(2, (int)Math.Round(vibrato * tw.duration));
            var pts = new Vector3[n + 1];
            pts[0] = pts[n] = Vector3.zero;
            double ang = DOTween.rng.NextDouble() * 360.0;
            float rnd = Math.Clamp(randomness, 0f, 180f);
            for (int i = 1; i < n; i++)
            {
                float k = fadeOut ? 1f - (float)i / n : 1f;
                ang += 180.0 + (DOTween.rng.NextDouble() * 2.0 - 1.0) * rnd;
                double r = ang * Math.PI / 180.0;
                pts[i] = new Vector3(strength.x * k * (float)Math.Cos(r), strength.y * k * (float)Math.Cos(r + 2.0944),
                                     strength.z * k * (float)Math.Cos(r + 4.1888));
            }
            tw.shake = pts;
            tw.snap = snap;
            return tw;
        }

        public static int DOKill(this Transform t, bool complete = false) => DOTween.Kill(t, complete);
    }

    public static class DOTween
    {
        internal static readonly List<Tween> tweens = new List<Tween>();
        /// <summary>
        /// Seeded with a fixed value, and reseeded by Clear, so every run draws the same shake
        /// offsets, unlike DOTween, whose shakes vary from run to run.
        /// </summary>
        internal static System.Random rng = new System.Random(1);

        public static Sequence Sequence() => new Sequence();

        static int ForTarget(object target, Func<Tween, bool> act)
        {
            int n = 0;
            foreach (var t in tweens.ToArray())
                if (!t.killed && target != null && ReferenceEquals(t.target, target) && act(t)) n++;
            return n;
        }

        public static int PauseAll()
        {
            int n = 0;
            foreach (var t in tweens) if (t.playing && !t.killed) { t.playing = false; n++; }
            return n;
        }

        public static int Pause(object target) => ForTarget(target, t => { bool was = t.playing; t.playing = false; return was; });

        public static int Restart(object target, bool includeDelay = true, float changeDelayTo = -1)
            => ForTarget(target, t =>
            {
                if (changeDelayTo >= 0f) t.delay = changeDelayTo;
                t.Rewind(includeDelay);
                t.playing = true;
                return true;
            });

        public static int Kill(object target, bool complete = false) => ForTarget(target, t => { t.Kill(complete); return true; });

        // Called by the host once per frame: advances every playing standalone tween.
        internal static void Step(float deltaTime)
        {
            var snapshot = tweens.ToArray();
            // Tweens starting this frame read their start value before any tween writes this frame.
            foreach (var t in snapshot)
                if (!t.killed && t.playing && !t.started && t.delayElapsed + deltaTime >= t.delay) t.EnsureStarted();
            foreach (var t in snapshot)
                if (!t.killed && t.playing) t.Advance(deltaTime);
        }

        // Drops every tween (scene reload / test start).
        internal static void Clear()
        {
            foreach (var t in tweens) t.killed = true;
            tweens.Clear();
            rng = new System.Random(1);
        }
    }
}
