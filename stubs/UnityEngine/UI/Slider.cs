// Stand-in for Unity's UI Slider: value is clamped to [minValue, maxValue]; a change raises onValueChanged.
using System;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Slider : Selectable
    {
        [Serializable]
        public class SliderEvent : UnityEvent<float>
        {
        }

        [SerializeField]
        private float _minValue;
        [SerializeField]
        private float _maxValue = 1f;
        [SerializeField]
        private float _value;
        [SerializeField]
        private SliderEvent _onValueChanged = new SliderEvent();

        public SliderEvent onValueChanged
        {
            get { return _onValueChanged; }
        }

        public float maxValue
        {
            get { return _maxValue; }
            set { _maxValue = value; Set(_value); }
        }

        public virtual float value
        {
            get { return _value; }
            set { Set(value); }
        }

        private void Set(float input)
        {
            var newValue = Mathf.Clamp(input, _minValue, _maxValue);
            if (_value == newValue) return;
            _value = newValue;
            _onValueChanged.Invoke(newValue);
        }
    }
}
