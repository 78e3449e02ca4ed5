// A stand-in for the Unity engine: the UI slider and its event, only the members that the menu calls.
namespace UnityEngine.Events
{
    public delegate void UnityAction<T0>(T0 arg0);

    public class UnityEvent<T0>
    {
        private UnityAction<T0> listeners;

        public void AddListener(UnityAction<T0> call) => listeners += call;

        public void Invoke(T0 arg0) => listeners?.Invoke(arg0);
    }
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;

    public class Slider : MonoBehaviour
    {
        private float current;
        public readonly UnityEvent<float> onValueChanged = new UnityEvent<float>();

        // the listeners hear of each change of the value
        public float value
        {
            get => current;
            // Unclamped here; Unity clamps to minValue to maxValue.
            set
            {
                if (current != value)
                {
                    current = value;
                    onValueChanged.Invoke(value);
                }
            }
        }
    }
}
