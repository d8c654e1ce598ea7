// Stand-in for Unity's UI package (UnityEngine.UI): the widgets' state, with nothing drawn.
using System;

namespace UnityEngine.UI
{
    public class Graphic : Component
    {
        public Color color = Color.white;
        public RectTransform rectTransform => (RectTransform)transform;
    }

    public class Text : Graphic
    {
        public string text;
    }

    public class Image : Graphic
    {
        public Sprite sprite;
    }

    public class Scrollbar : Component
    {
        float currentValue;

        /// <summary>What the scene joins to the value-changed event.</summary>
        public Action onValueChanged;

        /// <summary>Held between 0 and 1; setting a different value raises onValueChanged.</summary>
        public float value
        {
            get => currentValue;
            set
            {
                value = Math.Clamp(value, 0, 1);
                if (value == currentValue) return;
                currentValue = value;
                onValueChanged?.Invoke();
            }
        }
    }

    /// <summary>A slider behaves here as a scrollbar does: a value and its event.</summary>
    public class Slider : Scrollbar { }

    public class ScrollRect : Component
    {
        public float horizontalNormalizedPosition, verticalNormalizedPosition;
    }
}
