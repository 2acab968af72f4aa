// Stand-in for the Unity engine's UI and events: the widgets keep their state and fire their events
// as Unity's do; the host reads and clicks them.
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public delegate void UnityAction<T0>(T0 arg0);

    public class UnityEvent
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call) { listeners.Add(call); }

        public void Invoke()
        {
            foreach (UnityAction call in listeners.ToArray())
                call();
        }
    }

    public abstract class UnityEvent<T0>
    {
        readonly List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();

        public void AddListener(UnityAction<T0> call) { listeners.Add(call); }

        public void Invoke(T0 arg0)
        {
            foreach (UnityAction<T0> call in listeners.ToArray())
                call(arg0);
        }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color { get; set; } = Color.white;
    }

    public class Text : Graphic
    {
        public string text { get; set; } = "";
    }

    public class Image : Graphic
    {
        public Sprite sprite { get; set; }
    }

    /// <summary>
    /// Unlike Unity's Selectable, whose image is its target graphic as an Image, this stub's image
    /// is the Image component on the same object.
    /// </summary>
    public class Selectable : Behaviour
    {
        public bool interactable { get; set; } = true;

        /// <summary>The Image on the same object.</summary>
        public Image image { get { return GetComponent<Image>(); } }
    }

    public class Button : Selectable
    {
        public UnityEvent onClick { get; } = new UnityEvent();
    }

    public class Toggle : Selectable
    {
        bool on = true;

        public ToggleEvent onValueChanged { get; } = new ToggleEvent();

        /// <summary>A new value fires onValueChanged.</summary>
        public bool isOn
        {
            get { return on; }
            set
            {
                if (on == value)
                    return;
                on = value;
                onValueChanged.Invoke(value);
            }
        }

        public class ToggleEvent : UnityEvent<bool> { }
    }

    public class Slider : Selectable
    {
        float current;

        public SliderEvent onValueChanged { get; } = new SliderEvent();

        public float value
        {
            get { return current; }
            // Unlike Unity's Slider, which clamps value to its minimum and maximum (0 to 1 by
            // default), this stub stores any float as given.
            set
            {
                if (current == value)
                    return;
                current = value;
                onValueChanged.Invoke(value);
            }
        }

        public class SliderEvent : UnityEvent<float> { }
    }

    public class InputField : Selectable
    {
        public string text { get; set; } = "";

        public SubmitEvent onEndEdit { get; set; } = new SubmitEvent();

        public class SubmitEvent : UnityEvent<string> { }
    }
}
