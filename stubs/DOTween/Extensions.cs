// Stand-in for DOTween's settings extensions (SetLoops, SetEase, OnComplete) and Transform shortcuts (DOMove,
// DOLocalMove, DORotate, DOLocalRotate).
using UnityEngine;

namespace DG.Tweening
{
    public static class TweenSettingsExtensions
    {
        // -1 repeats forever; each loop restarts from the start values.
        public static T SetLoops<T>(this T tween, int loops) where T : Tween
        {
            // This stub sets the count at any time. DOTween ignores SetLoops once the tween has
            // started.
            tween.loops = loops == 0 ? 1 : loops;
            return tween;
        }

        public static T SetEase<T>(this T tween, Ease ease) where T : Tweener
        {
            // Here the constraint is Tweener, so a Sequence cannot take an ease. DOTween's SetEase
            // accepts any Tween, Sequences included.
            tween.ease = ease;
            return tween;
        }

        public static T OnComplete<T>(this T tween, TweenCallback action) where T : Tween
        {
            tween.onComplete = action;
            return tween;
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return Start(new Tweener(target, duration, () =>
            {
                Vector3 from = target.position;
                return t => target.position = Lerp(from, endValue, t, snapping);
            }));
        }

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return Start(new Tweener(target, duration, () =>
            {
                Vector3 from = target.localPosition;
                return t => target.localPosition = Lerp(from, endValue, t, snapping);
            }));
        }

        // Euler angles in degrees; the rotation takes the shortest way.
        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration)
        {
            return Start(new Tweener(target, duration, () =>
            {
                Quaternion from = target.rotation;
                Quaternion to = Quaternion.Euler(endValue);
                return t => target.rotation = Quaternion.Slerp(from, to, t);
            }));
        }

        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration)
        {
            return Start(new Tweener(target, duration, () =>
            {
                Quaternion from = target.localRotation;
                Quaternion to = Quaternion.Euler(endValue);
                return t => target.localRotation = Quaternion.Slerp(from, to, t);
            }));
        }

        private static Tweener Start(Tweener tweener)
        {
            DOTween.Play(tweener);
            return tweener;
        }

        private static Vector3 Lerp(Vector3 from, Vector3 to, float t, bool snapping)
        {
            Vector3 value = from + (to - from) * t;
            if (snapping)
            {
                value = new Vector3(Mathf.Round(value.x), Mathf.Round(value.y), Mathf.Round(value.z));
            }
            return value;
        }
    }
}
