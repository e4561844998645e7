// Engine stand-in (UnityEngine.UI and Canvas): UI components that keep what the scripts set.
// Nothing is drawn; Host.Show prints visible Text and touchable objects.
using System;

namespace UnityEngine
{
    public sealed class Canvas : Behaviour { }
}

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
    }

    public class MaskableGraphic : Graphic { }

    public class Text : MaskableGraphic
    {
        public string text = "";
        public int fontSize = 14;
    }

    public class Image : MaskableGraphic
    {
        public Sprite sprite;
    }

    public class RawImage : MaskableGraphic
    {
        public Texture texture;
    }

    public class Slider : Behaviour
    {
        [SerializeField] float sliderValue;
        public float minValue, maxValue = 1f;
        public bool wholeNumbers;
        public float value
        {
            get => sliderValue;
            set
            {
                float v = Math.Clamp(value, minValue, maxValue);
                sliderValue = wholeNumbers ? MathF.Round(v) : v;
            }
        }
    }
}
