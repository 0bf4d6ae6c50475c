// Stand-in for the Unity engine's UI and event types: they hold what the game sets, for the player
// to print, and run the listeners that the player wires.
using System;

namespace UnityEngine.Events
{
    public class UnityEvent
    {
        Action calls;

        public void AddListener(Action call)
        {
            calls += call;
        }

        public void Invoke()
        {
            calls?.Invoke();
        }
    }
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;

    public class Graphic : Behaviour
    {
        public Color color = new Color(1, 1, 1, 1);
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Image : Graphic
    {
        public Sprite sprite;
    }

    public class Button : Behaviour
    {
        public UnityEvent onClick = new UnityEvent();
    }

    public class Slider : Behaviour
    {
        public UnityEvent onValueChanged = new UnityEvent();
        float current;

        /// <summary>
        /// A new value fires onValueChanged.
        /// </summary>
        public float value
        {
            get { return current; }
            set
            {
                if (current == value)
                    return;
                current = value;
                onValueChanged.Invoke();
            }
        }
    }

    public class CanvasGroup : Behaviour
    {
        float current = 1;
        public bool interactable = true;

        public float alpha
        {
            get { return current; }
            set { current = Math.Clamp(value, 0, 1); }
        }
    }
}
