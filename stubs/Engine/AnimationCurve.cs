// Stand-in for Unity's AnimationCurve (engine; not rebuilt): the smooth ease between two keys that EaseInOut makes.
namespace UnityEngine
{
    public class AnimationCurve
    {
        private float timeStart_;
        private float valueStart_;
        private float timeEnd_;
        private float valueEnd_;

        // As Unity, the two keys are kept in time order: EaseInOut(1, 1, 0, 0) is the same curve as (0, 0, 1, 1).
        public static AnimationCurve EaseInOut(float timeStart, float valueStart, float timeEnd, float valueEnd)
            => timeEnd < timeStart
                ? EaseInOut(timeEnd, valueEnd, timeStart, valueStart)
                : new AnimationCurve { timeStart_ = timeStart, valueStart_ = valueStart, timeEnd_ = timeEnd, valueEnd_ = valueEnd };

        // Hermite with flat tangents at both keys (smoothstep), clamped outside them.
        public float Evaluate(float time)
        {
            if (timeEnd_ <= timeStart_) return time < timeEnd_ ? valueStart_ : valueEnd_;
            float u = Mathf.Clamp01((time - timeStart_) / (timeEnd_ - timeStart_));
            return valueStart_ + (valueEnd_ - valueStart_) * u * u * (3f - 2f * u);
        }
    }
}
