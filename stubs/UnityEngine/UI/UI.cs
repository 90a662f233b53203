// The engine's stand-in: the UI controls and their events. Setting a control's value from code
// fires its onValueChanged when the value changes, as the engine's UI does.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T>(T value);

    public class UnityEvent
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();
        public void AddListener(UnityAction call) => listeners.Add(call);
        public void Invoke() { foreach (UnityAction call in listeners.ToArray()) call(); }
    }

    public class UnityEvent<T>
    {
        readonly List<UnityAction<T>> listeners = new List<UnityAction<T>>();
        public void AddListener(UnityAction<T> call) => listeners.Add(call);
        public void Invoke(T value) { foreach (UnityAction<T> call in listeners.ToArray()) call(value); }
    }
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;

    [RequireComponent(typeof(RectTransform))]
    public class Graphic : MonoBehaviour
    {
        public Color color = Color.white;
    }

    public class Text : Graphic
    {
        public string text = "";
        public Font font;
        public int fontSize = 14;
        public FontStyle fontStyle;
        public TextAnchor alignment;
        public int resizeTextMaxSize = 40;
    }

    public class Image : Graphic
    {
        public Sprite sprite;
    }

    public struct SpriteState
    {
        public Sprite highlightedSprite, pressedSprite, disabledSprite;
    }

    [RequireComponent(typeof(RectTransform))]
    public class Selectable : MonoBehaviour
    {
        public enum Transition { None, ColorTint, SpriteSwap, Animation }
        public Transition transition = Transition.ColorTint;
        public SpriteState spriteState;
        public bool interactable = true;
    }

    public class Button : Selectable
    {
        public UnityEvent onClick = new UnityEvent();
    }

    /// <summary>A control whose value fires onValueChanged when it changes.</summary>
    public class ValueControl<T> : Selectable
    {
        T current;
        public UnityEvent<T> onValueChanged = new UnityEvent<T>();

        protected T Value
        {
            get => current;
            set
            {
                if (EqualityComparer<T>.Default.Equals(current, value)) return;
                current = value;
                onValueChanged.Invoke(value);
            }
        }
    }

    public class Slider : ValueControl<float>
    {
        /// <summary>
        /// The stub always clamps to a fixed 0 to 1 range. Unity's Slider instead clamps to its
        /// minValue and maxValue, which are 0 and 1 by default, and can round to whole numbers.
        /// This stub has neither of those settings.
        /// </summary>
        public float value { get => Value; set => Value = Mathf.Clamp01(value); }
    }

    public class Toggle : ValueControl<bool>
    {
        public bool isOn { get => Value; set => Value = value; }
    }

    public class Dropdown : ValueControl<int>
    {
        public int value { get => Value; set => Value = value; }
    }

    public class InputField : ValueControl<string>
    {
        public InputField() { Value = ""; }
        public string text { get => Value; set => Value = value ?? ""; }
    }

    public class Scrollbar : Selectable { }
}
