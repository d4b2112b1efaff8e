// Stand-in for Unity's AnimationCurve and Keyframe (UnityEngine): keyed float curve, linear between keys (smooth for EaseInOut).
using System;

namespace UnityEngine
{
    [Serializable]
    public struct Keyframe
    {
        public float time;
        public float value;
        // Set by AnimationCurve.EaseInOut: the segment starting at this key is eased instead of linear.
        internal bool easeOut;

        public Keyframe(float time, float value)
        {
            this.time = time;
            this.value = value;
            easeOut = false;
        }
    }

    [Serializable]
    public class AnimationCurve
    {
        public Keyframe[] keys;

        public AnimationCurve(params Keyframe[] keys)
        {
            this.keys = keys ?? new Keyframe[0];
        }

        public float Evaluate(float time)
        {
            if (keys == null || keys.Length == 0) return 0f;
            Keyframe[] sorted = SortedKeys();
            if (time <= sorted[0].time) return sorted[0].value;
            Keyframe last = sorted[sorted.Length - 1];
            if (time >= last.time) return last.value;
            for (int i = 1; i < sorted.Length; i++)
            {
                Keyframe a = sorted[i - 1];
                Keyframe b = sorted[i];
                if (time > b.time) continue;
                float span = b.time - a.time;
                if (span <= 0f) return b.value;
                float t = (time - a.time) / span;
                return a.easeOut ? Mathf.SmoothStep(a.value, b.value, t) : Mathf.LerpUnclamped(a.value, b.value, t);
            }
            return last.value;
        }

        public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd)
        {
            return new AnimationCurve(new Keyframe(timeStart, valueStart), new Keyframe(timeEnd, valueEnd));
        }

        public static AnimationCurve EaseInOut(float timeStart, float valueStart, float timeEnd, float valueEnd)
        {
            Keyframe start = new Keyframe(timeStart, valueStart);
            start.easeOut = true;
            return new AnimationCurve(start, new Keyframe(timeEnd, valueEnd));
        }

        private Keyframe[] SortedKeys()
        {
            for (int i = 1; i < keys.Length; i++)
            {
                if (keys[i].time < keys[i - 1].time)
                {
                    Keyframe[] copy = (Keyframe[])keys.Clone();
                    Array.Sort(copy, (p, q) => p.time.CompareTo(q.time));
                    return copy;
                }
            }
            return keys;
        }
    }
}
