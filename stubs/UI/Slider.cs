// Stand-in for Unity UI's Slider (outside library; nothing is drawn): a value kept within [minValue, maxValue].
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Slider : UIBehaviour
    {
        [SerializeField] private float minValue_ = 0f;
        [SerializeField] private float maxValue_ = 1f;
        [SerializeField] private float value_ = 0f;

        public float minValue { get { return minValue_; } set { minValue_ = value; this.value = value_; } }
        public float maxValue { get { return maxValue_; } set { maxValue_ = value; this.value = value_; } }
        /// <summary>
        /// Unlike Unity's Slider, no onValueChanged is raised and there is no wholeNumbers
        /// rounding.
        /// </summary>
        public float value { get { return value_; } set { value_ = System.Math.Min(System.Math.Max(value, minValue_), maxValue_); } }

        public float normalizedValue
        {
            get { return minValue_ == maxValue_ ? 0f : System.Math.Clamp((value_ - minValue_) / (maxValue_ - minValue_), 0f, 1f); }
            set { this.value = minValue_ + (maxValue_ - minValue_) * System.Math.Clamp(value, 0f, 1f); }
        }
    }
}
