// Stand-in for Unity's UI (UnityEngine.Canvas, UnityEngine.UI.Text, Image, Slider, Toggle, InputField, Button).
using System;
using UnityEngine.Events;

namespace UnityEngine
{
    public class Canvas : Behaviour
    {
    }
}

namespace UnityEngine.UI
{
    public abstract class Graphic : MonoBehaviour
    {
        public Color color = Color.white;
        [NonSerialized]
        private float fadeFrom = 1f, fadeTo = 1f, fadeStart, fadeDuration;
        [NonSerialized]
        private bool fadeUnscaled;

        public float canvasAlpha
        {
            get
            {
                float t = fadeDuration <= 0f ? 1f : (Now() - fadeStart) / fadeDuration;
                return Mathf.LerpUnclamped(fadeFrom, fadeTo, Mathf.Clamp01(t));
            }
        }

        public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale)
        {
            fadeFrom = canvasAlpha;
            fadeTo = alpha;
            fadeDuration = duration;
            fadeUnscaled = ignoreTimeScale;
            fadeStart = Now();
        }

        private float Now()
        {
            return fadeUnscaled ? Time.unscaledTime : Time.time;
        }
    }

    public class Text : Graphic
    {
        public string text = "";
        public Font font;
    }

    public class Image : Graphic
    {
        public Sprite sprite;
    }

    public class Selectable : MonoBehaviour
    {
    }

    public class Button : Selectable
    {
        public UnityEvent onClick = new UnityEvent();
    }

    public class Toggle : Selectable
    {
        public bool isOn = true;
    }

    public class InputField : Selectable
    {
        public string text = "";
    }

    public class Slider : Selectable
    {
        private float current;
        public SliderEvent onValueChanged = new SliderEvent();

        public float value
        {
            get { return current; }
            set
            {
                // Always clamped to 0 to 1 in this stub, unlike Unity, whose Slider clamps to its
                // minValue and maxValue and can round to whole numbers.
                float next = Mathf.Clamp01(value);
                if (next != current)
                {
                    current = next;
                    onValueChanged.Invoke(current);
                }
            }
        }

        public class SliderEvent : UnityEvent<float>
        {
        }
    }
}
