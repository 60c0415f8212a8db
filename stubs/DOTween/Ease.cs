// Stand-in for DOTween (DG.Tweening): the Ease and LoopType/RotateMode enums and the ease curves.
using System;

namespace DG.Tweening
{
    public enum Ease
    {
        Unset, Linear, OutQuad, OutBack
    }

    public enum LoopType
    {
        Restart,
        Yoyo
    }

    public enum RotateMode
    {
        Fast,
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
                case Ease.OutBack: return 1f - InBack(1f - t, Overshoot);
                default:
                    // Unset and OutQuad: the default ease, OutQuad.
                    return 1f - MathF.Pow(1f - t, 2);
            }
        }

        private static float InBack(float t, float s)
        {
            return t * t * ((s + 1f) * t - s);
        }
    }
}
