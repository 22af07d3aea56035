// Stand-in for DOTween: DOTween.To moves a value from where it is to the end value over a duration
// of game time; the stand-in engine advances the tweens once a frame.
using System.Collections.Generic;

namespace DG.Tweening
{
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T value);

    public static class DOTween
    {
        internal static readonly List<Tween> Tweens = new List<Tween>();

        public static void To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            Tweens.Add(new Tween { Setter = setter, From = getter(), To = endValue, Duration = duration });
        }

        internal static void Update(float deltaTime)
        {
            foreach (Tween tween in Tweens.ToArray())
            {
                tween.Elapsed += deltaTime;
                float t = tween.Duration > 0f && tween.Elapsed < tween.Duration ? tween.Elapsed / tween.Duration : 1f;
                tween.Setter(tween.From + (tween.To - tween.From) * t);
                if (t >= 1f) Tweens.Remove(tween);
            }
        }
    }

    internal class Tween
    {
        public DOSetter<float> Setter;
        public float From;
        public float To;
        public float Duration;
        public float Elapsed;
    }
}
