// Engine stand-in (UnityEngine.UI and Canvas): UI components that keep what the scripts set.
// Nothing is drawn; Host.Show prints visible Text and touchable objects.
using System;

namespace UnityEngine
{
    public enum RenderMode { ScreenSpaceOverlay, ScreenSpaceCamera, WorldSpace }

    public sealed class Canvas : Behaviour
    {
        public RenderMode renderMode;
        public int sortingOrder;
        public Camera worldCamera;
    }
}

namespace UnityEngine.UI
{
    public enum FontStyle { Normal, Bold, Italic, BoldAndItalic }

    public class Graphic : Behaviour
    {
        public Color color = Color.white;
        public bool raycastTarget = true;
        public RectTransform rectTransform => transform as RectTransform;
    }

    public class MaskableGraphic : Graphic { }

    public class Text : MaskableGraphic
    {
        public string text = "";
        public int fontSize = 14;
        public FontStyle fontStyle;
        public TextAnchor alignment;
    }

    public class Image : MaskableGraphic
    {
        public enum Type { Simple, Sliced, Tiled, Filled }
        public Sprite sprite;
        public Type type;
        public float fillAmount = 1f;
        public bool preserveAspect;
    }

    public class RawImage : MaskableGraphic
    {
        public Texture texture;
        public Rect uvRect = new Rect(0f, 0f, 1f, 1f);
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
        public float normalizedValue
        {
            get => maxValue == minValue ? 0f : (sliderValue - minValue) / (maxValue - minValue);
            set => this.value = minValue + value * (maxValue - minValue);
        }
    }

    public class CanvasScaler : Behaviour
    {
        public enum ScaleMode { ConstantPixelSize, ScaleWithScreenSize, ConstantPhysicalSize }
        public ScaleMode uiScaleMode;
        public Vector2 referenceResolution = new Vector2(800f, 600f);
        public float matchWidthOrHeight;
    }
}

namespace UnityEngine
{
    public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }
}
