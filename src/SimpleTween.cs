using System;
using System.Collections.Generic;
using UnityEngine;

namespace SimpleTween
{
    public delegate void Callback();

    /// <summary>
    /// A float that moves linearly from its value at the start to a target, in unscaled time.
    /// </summary>
    public class Tween
    {
        internal Func<float> getter;
        internal Action<float> setter;
        internal float from;
        internal float target;
        internal float duration;
        internal float elapsed;
        internal Callback onCompleted;

        public Tween OnCompleted(Callback callback)
        {
            onCompleted = callback;
            return this;
        }
    }

    /// <summary>
    /// Runs the tweens each frame in unscaled time, so fades go on while the game is paused.
    /// </summary>
    public class SimpleTweener : MonoBehaviour
    {
        private static SimpleTweener instance;
        private List<Tween> tweens = new List<Tween>();

        public static Tween AddTween(Func<float> getter, Action<float> setter, float target, float duration)
        {
            if (instance == null)
            {
                instance = new GameObject("SimpleTweener").AddComponent<SimpleTweener>();
                DontDestroyOnLoad(instance.gameObject);
            }
            Tween tween = new Tween { getter = getter, setter = setter, from = getter(), target = target, duration = duration };
            instance.tweens.Add(tween);
            return tween;
        }

        void Update()
        {
            foreach (Tween tween in tweens.ToArray())
            {
                tween.elapsed += Time.unscaledDeltaTime;
                bool done = tween.elapsed >= tween.duration;
                tween.setter(done ? tween.target : Mathf.Lerp(tween.from, tween.target, tween.elapsed / tween.duration));
                if (!done)
                    continue;
                tweens.Remove(tween);
                if (tween.onCompleted != null)
                    tween.onCompleted();
            }
        }
    }
}
