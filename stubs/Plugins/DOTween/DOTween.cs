// Stand-in for the DOTween plugin (DG.Tweening): the shortcut tweens, their settings and a runner that plays them frame by frame.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    /// <summary>
    /// Only four of DOTween's eases exist here. OutBack uses the overshoot 1.70158, which is also
    /// DOTween's default.
    /// </summary>
    public enum Ease
    {
        Unset,
        Linear,
        OutQuad,
        OutBack
    }

    public enum LoopType
    {
        Restart,
        Yoyo,
        Incremental
    }

    public enum RotateMode
    {
        /// <summary>
        /// Fast is the only rotate mode here, where DOTween also offers FastBeyond360, WorldAxisAdd
        /// and LocalAxisAdd.
        /// </summary>
        Fast
    }

    public abstract class Tween
    {
        public TweenCallback onComplete;
        internal UnityEngine.Object target;
        internal float duration;
        internal float delay;
        internal int loops = 1;
        internal LoopType loopType = LoopType.Restart;
        internal Ease ease = Ease.OutQuad;
        internal float elapsed;
        internal Action<float> apply;
        readonly Func<Action<float>> begin;

        protected Tween(UnityEngine.Object target, float duration, Func<Action<float>> begin)
        {
            this.target = target;
            this.duration = duration;
            this.begin = begin;
        }

        // Advances by dt seconds; true once the tween has finished.
        internal bool Advance(float dt)
        {
            elapsed += dt;
            if (elapsed < delay)
                return false;
            if (apply == null)
                apply = begin();
            float pos = elapsed - delay;
            if (duration <= 0f)
            {
                apply(Position(Math.Max(loops, 1) - 1, 1f));
                return true;
            }
            int cycle = (int)Math.Floor(pos / duration);
            if (loops >= 0 && cycle >= Math.Max(loops, 1))
            {
                apply(Position(Math.Max(loops, 1) - 1, 1f));
                return true;
            }
            apply(Position(cycle, (pos - cycle * duration) / duration));
            return false;
        }

        // Where the value stands, in units of the change from start to end, in the given cycle at fraction f.
        float Position(int cycle, float f)
        {
            switch (loopType)
            {
                case LoopType.Yoyo:
                    return Eased(cycle % 2 == 0 ? f : 1f - f);
                case LoopType.Incremental:
                    return cycle + Eased(f);
                default:
                    return Eased(f);
            }
        }

        float Eased(float f)
        {
            switch (ease)
            {
                case Ease.Linear:
                    return f;
                case Ease.OutBack:
                    const float s = 1.70158f;
                    float g = f - 1f;
                    return g * g * ((s + 1f) * g + s) + 1f;
                default:
                    return f * (2f - f);
            }
        }
    }

    public class Tweener : Tween
    {
        internal Tweener(UnityEngine.Object target, float duration, Func<Action<float>> begin) : base(target, duration, begin)
        {
            DOTweenRunner.Add(this);
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
        {
            t.loops = loops;
            t.loopType = loopType;
            return t;
        }

        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            t.ease = ease == Ease.Unset ? Ease.OutQuad : ease;
            return t;
        }

        public static T SetDelay<T>(this T t, float delay) where T : Tween
        {
            t.delay = delay;
            return t;
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return new Tweener(target, duration, () =>
            {
                Vector3 from = target.localScale;
                return p => target.localScale = from + (endValue - from) * p;
            });
        }

        public static Tweener DOScaleY(this Transform target, float endValue, float duration)
        {
            return new Tweener(target, duration, () =>
            {
                float from = target.localScale.y;
                return p =>
                {
                    Vector3 s = target.localScale;
                    s.y = from + (endValue - from) * p;
                    target.localScale = s;
                };
            });
        }

        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration)
        {
            return new Tweener(target, duration, () =>
            {
                float from = target.localPosition.x;
                return p =>
                {
                    Vector3 v = target.localPosition;
                    v.x = from + (endValue - from) * p;
                    target.localPosition = v;
                };
            });
        }

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration)
        {
            return new Tweener(target, duration, () =>
            {
                float from = target.localPosition.y;
                return p =>
                {
                    Vector3 v = target.localPosition;
                    v.y = from + (endValue - from) * p;
                    target.localPosition = v;
                };
            });
        }

        /// <summary>
        /// The mode argument is ignored. Each axis turns the shorter way round, as DOTween's Fast
        /// mode does.
        /// </summary>
        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            return new Tweener(target, duration, () =>
            {
                Vector3 from = target.eulerAngles;
                var change = new Vector3(Shortest(from.x, endValue.x), Shortest(from.y, endValue.y), Shortest(from.z, endValue.z));
                return p => target.eulerAngles = from + change * p;
            });
        }

        public static Tweener DOFade(this CanvasGroup target, float endValue, float duration)
        {
            return new Tweener(target, duration, () =>
            {
                float from = target.alpha;
                return p => target.alpha = from + (endValue - from) * p;
            });
        }

        static float Shortest(float from, float to)
        {
            float d = (to - from) % 360f;
            if (d > 180f)
                d -= 360f;
            else if (d < -180f)
                d += 360f;
            return d;
        }
    }

    // The hidden object that plays every tween, once a frame, by the frame's time.
    sealed class DOTweenRunner : MonoBehaviour
    {
        static DOTweenRunner instance;
        readonly List<Tween> tweens = new List<Tween>();

        internal static void Add(Tween t)
        {
            if (instance == null)
            {
                var go = new GameObject("[DOTween]");
                instance = go.AddComponent<DOTweenRunner>();
                DontDestroyOnLoad(go);
            }
            instance.tweens.Add(t);
        }

        void Update()
        {
            foreach (Tween t in tweens.ToArray())
            {
                if (t.target == null)
                {
                    tweens.Remove(t);
                    continue;
                }
                if (!t.Advance(Time.deltaTime))
                    continue;
                tweens.Remove(t);
                if (t.onComplete == null)
                    continue;
                try
                {
                    t.onComplete();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
        }
    }
}
