// Stand-in for DOTween (DG.Tweening): the DO... shortcuts on Transform and UI Image, and DOVirtual.
using System;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration)
        {
            return new Tweener(target, duration, () => target.position, s => endValue,
                (s, e, k) => target.position = Lerp(s, e, k));
        }

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration)
        {
            return new Tweener(target, duration, () => target.localPosition, s => endValue,
                (s, e, k) => target.localPosition = Lerp(s, e, k));
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return new Tweener(target, duration, () => target.localScale, s => endValue,
                (s, e, k) => target.localScale = Lerp(s, e, k));
        }

        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration,
            RotateMode mode = RotateMode.Fast)
        {
            return new Tweener(target, duration, () => target.eulerAngles, s => RotationEnd(s, endValue, mode),
                (s, e, k) => target.rotation = Rotate(s, e, k, mode));
        }

        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration,
            RotateMode mode = RotateMode.Fast)
        {
            return new Tweener(target, duration, () => target.localEulerAngles, s => RotationEnd(s, endValue, mode),
                (s, e, k) => target.localRotation = Rotate(s, e, k, mode));
        }

        // Turns (the shortest way) to face towards, as seen from where the target is when it starts.
        public static Tweener DOLookAt(this Transform target, Vector3 towards, float duration)
        {
            return new Tweener(target, duration, () => target.eulerAngles, s =>
                {
                    Vector3 direction = towards - target.position;
                    return direction.sqrMagnitude < 1e-10f ? s : Quaternion.LookRotation(direction).eulerAngles;
                },
                (s, e, k) => target.rotation = Rotate(s, e, k, RotateMode.Fast));
        }

        // Moves to endValue while rising jumpPower above the straight path and back, numJumps times.
        public static Tweener DOJump(this Transform target, Vector3 endValue, float jumpPower, int numJumps,
            float duration)
        {
            // This stub builds a single Tweener whose jump arc rides on the straight move, and
            // DOLocalJump does the same. DOTween's DOJump and DOLocalJump return a Sequence
            // instead, so calls that need a Sequence cannot be made on the result here.
            return new Tweener(target, duration, () => target.position, s => endValue,
                (s, e, k) => target.position = JumpPoint(s, e, k, jumpPower, numJumps));
        }

        public static Tweener DOLocalJump(this Transform target, Vector3 endValue, float jumpPower, int numJumps,
            float duration)
        {
            return new Tweener(target, duration, () => target.localPosition, s => endValue,
                (s, e, k) => target.localPosition = JumpPoint(s, e, k, jumpPower, numJumps));
        }

        // Shakes the scale around its start about vibrato times a second, the swing fading from
        // strength to nothing, and ends at the start scale.
        public static Tweener DOShakeScale(this Transform target, float duration, float strength = 1f,
            int vibrato = 10)
        {
            // DOTween's DOShakeScale also takes randomness and fadeOut arguments. This stub takes
            // neither and always fades the swing out.
            int steps = Math.Max(2, (int)MathF.Round(vibrato * duration));
            Vector3[] points = new Vector3[steps + 1];
            for (int i = 1; i < steps; i++)
            {
                float swing = strength * (steps - i) / steps;
                points[i] = new Vector3(UnityEngine.Random.Range(-swing, swing),
                    UnityEngine.Random.Range(-swing, swing), UnityEngine.Random.Range(-swing, swing));
            }
            return new Tweener(target, duration, () => target.localScale, s => s, (s, e, k) =>
            {
                float p = Mathf.Clamp01(k) * steps;
                int i = Math.Min((int)p, steps - 1);
                target.localScale = s + Vector3.LerpUnclamped(points[i], points[i + 1], p - i);
            });
        }

        private static Vector3 Lerp(Vector3 a, Vector3 b, float k)
        {
            return k == 1f ? b : Vector3.LerpUnclamped(a, b, k);
        }

        private static Vector3 JumpPoint(Vector3 s, Vector3 e, float k, float jumpPower, int numJumps)
        {
            float phase = Mathf.Clamp01(k) * Math.Max(1, numJumps);
            phase -= MathF.Floor(phase);
            Vector3 point = Lerp(s, e, k);
            point.y += jumpPower * 4f * phase * (1f - phase);
            return point;
        }

        private static Vector3 RotationEnd(Vector3 start, Vector3 endValue, RotateMode mode)
        {
            return mode == RotateMode.LocalAxisAdd ? start + endValue : endValue;
        }

        // s and e are Euler angles; the add mode turns by e - s about the local axes.
        private static Quaternion Rotate(Vector3 s, Vector3 e, float k, RotateMode mode)
        {
            switch (mode)
            {
                case RotateMode.Fast:
                    return k == 1f ? Quaternion.Euler(e) : Quaternion.SlerpUnclamped(Quaternion.Euler(s), Quaternion.Euler(e), k);
                default:
                    return Quaternion.Euler(s) * Quaternion.Euler((e - s) * k);
            }
        }
    }

    public static class DOTweenModuleUI
    {
        // The end value is clamped to 0..1, as fillAmount is.
        public static Tweener DOFillAmount(this Image target, float endValue, float duration)
        {
            float end = Mathf.Clamp01(endValue);
            return new Tweener(target, duration, () => new Vector3(target.fillAmount, 0f, 0f),
                s => new Vector3(end, 0f, 0f),
                (s, e, k) => target.fillAmount = k == 1f ? e.x : s.x + (e.x - s.x) * k, false);
        }
    }

    public static class DOVirtual
    {
        // A tween with no target that calls callback after delay seconds (as its OnComplete).
        public static Tween DelayedCall(float delay, TweenCallback callback)
        {
            return new Tween(null, delay).OnComplete(callback);
        }
    }
}
