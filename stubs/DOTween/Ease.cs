// Stand-in for DOTween (DG.Tweening): the Ease and LoopType/RotateMode enums and the ease curves.
using System;

namespace DG.Tweening
{
    public enum Ease
    {
        Unset, Linear,
        InSine, OutSine, InOutSine,
        InQuad, OutQuad, InOutQuad,
        InCubic, OutCubic, InOutCubic,
        InQuart, OutQuart, InOutQuart,
        InQuint, OutQuint, InOutQuint,
        InExpo, OutExpo, InOutExpo,
        InCirc, OutCirc, InOutCirc,
        InElastic, OutElastic, InOutElastic,
        InBack, OutBack, InOutBack,
        InBounce, OutBounce, InOutBounce,
        Flash, InFlash, OutFlash, InOutFlash
    }

    public enum LoopType
    {
        Restart,
        Yoyo,
        Incremental
    }

    public enum RotateMode
    {
        Fast,
        FastBeyond360,
        WorldAxisAdd,
        LocalAxisAdd
    }

    internal static class EaseCurves
    {
        private const float Overshoot = 1.70158f;

        // Maps linear progress t (0..1) to eased progress; exactly 0 at the start and 1 at the end.
        internal static float Evaluate(Ease ease, float t)
        {
            if (t <= 0f)
            {
                return 0f;
            }
            if (t >= 1f)
            {
                return 1f;
            }
            switch (ease)
            {
                case Ease.Linear: return t;
                case Ease.InSine: return 1f - MathF.Cos(t * MathF.PI / 2f);
                case Ease.OutSine: return MathF.Sin(t * MathF.PI / 2f);
                case Ease.InOutSine: return (1f - MathF.Cos(t * MathF.PI)) / 2f;
                case Ease.InQuad: case Ease.InFlash: return Power(t, 2, 0);
                case Ease.InOutQuad: case Ease.InOutFlash: return Power(t, 2, 2);
                case Ease.InCubic: return Power(t, 3, 0);
                case Ease.OutCubic: return Power(t, 3, 1);
                case Ease.InOutCubic: return Power(t, 3, 2);
                case Ease.InQuart: return Power(t, 4, 0);
                case Ease.OutQuart: return Power(t, 4, 1);
                case Ease.InOutQuart: return Power(t, 4, 2);
                case Ease.InQuint: return Power(t, 5, 0);
                case Ease.OutQuint: return Power(t, 5, 1);
                case Ease.InOutQuint: return Power(t, 5, 2);
                case Ease.InExpo: return MathF.Pow(2f, 10f * t - 10f);
                case Ease.OutExpo: return 1f - MathF.Pow(2f, -10f * t);
                case Ease.InOutExpo:
                    return t < 0.5f ? MathF.Pow(2f, 20f * t - 10f) / 2f : (2f - MathF.Pow(2f, -20f * t + 10f)) / 2f;
                case Ease.InCirc: return 1f - MathF.Sqrt(1f - t * t);
                case Ease.OutCirc: return MathF.Sqrt(1f - (t - 1f) * (t - 1f));
                case Ease.InOutCirc:
                    return t < 0.5f
                        ? (1f - MathF.Sqrt(1f - 4f * t * t)) / 2f
                        : (MathF.Sqrt(1f - (2f - 2f * t) * (2f - 2f * t)) + 1f) / 2f;
                case Ease.InElastic: return 1f - OutElastic(1f - t);
                case Ease.OutElastic: return OutElastic(t);
                case Ease.InOutElastic:
                    return t < 0.5f ? (1f - OutElastic(1f - 2f * t)) / 2f : (1f + OutElastic(2f * t - 1f)) / 2f;
                case Ease.InBack: return InBack(t, Overshoot);
                case Ease.OutBack: return 1f - InBack(1f - t, Overshoot);
                case Ease.InOutBack:
                    // The in-out curve uses a stronger overshoot (x1.525) so each half overshoots alike.
                    return t < 0.5f
                        ? InBack(2f * t, Overshoot * 1.525f) / 2f
                        : (2f - InBack(2f - 2f * t, Overshoot * 1.525f)) / 2f;
                case Ease.InBounce: return 1f - OutBounce(1f - t);
                case Ease.OutBounce: return OutBounce(t);
                case Ease.InOutBounce:
                    return t < 0.5f ? (1f - OutBounce(1f - 2f * t)) / 2f : (1f + OutBounce(2f * t - 1f)) / 2f;
                default:
                    // Unset, OutQuad, Flash and OutFlash: the default ease, OutQuad.
                    return Power(t, 2, 1);
            }
        }

        // kind 0: In (t^p), 1: Out, 2: InOut.
        private static float Power(float t, int p, int kind)
        {
            if (kind == 0)
            {
                return MathF.Pow(t, p);
            }
            if (kind == 1)
            {
                return 1f - MathF.Pow(1f - t, p);
            }
            return t < 0.5f ? MathF.Pow(2f * t, p) / 2f : 1f - MathF.Pow(2f - 2f * t, p) / 2f;
        }

        private static float InBack(float t, float s)
        {
            return t * t * ((s + 1f) * t - s);
        }

        private static float OutElastic(float t)
        {
            return MathF.Pow(2f, -10f * t) * MathF.Sin((10f * t - 0.75f) * (2f * MathF.PI / 3f)) + 1f;
        }

        private static float OutBounce(float t)
        {
            const float n = 7.5625f;
            const float d = 2.75f;
            if (t < 1f / d)
            {
                return n * t * t;
            }
            if (t < 2f / d)
            {
                t -= 1.5f / d;
                return n * t * t + 0.75f;
            }
            if (t < 2.5f / d)
            {
                t -= 2.25f / d;
                return n * t * t + 0.9375f;
            }
            t -= 2.625f / d;
            return n * t * t + 0.984375f;
        }
    }
}
