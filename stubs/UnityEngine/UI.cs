// Stand-in for the Unity engine: the UI components that the game's scripts use.
using System;

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text = "";
        public Color color;
    }

    public class Image : Component
    {
        public Color color = Color.white;
    }

    public class InputField : Component
    {
        public string text = "";
    }

    public class Button : Component
    {
    }

    public class CanvasScaler : Component
    {
        public float dynamicPixelsPerUnit;
    }

    public class Slider : Component
    {
        private float current;
        /// <summary>Called with the new value when it changes; the host wires it.</summary>
        public Action<float> onValueChanged;

        public float value
        {
            get { return current; }
            set
            {
                if (current == value) return;
                current = value;
                if (onValueChanged != null) onValueChanged(value);
            }
        }
    }
}
