// Stand-in for the Unity engine's UI, not Unity itself: the components that the scripts in src/ set.
// Nothing is drawn; a component's fields are what the screen would show.
namespace UnityEngine
{
    public class Sprite : Object
    {
    }
}

namespace UnityEngine.UI
{
    /// <summary>
    /// A graphic's GameObject has a RectTransform as its transform.
    /// </summary>
    public class Graphic : Behaviour
    {
        public RectTransform rectTransform { get { return (RectTransform)transform; } }
    }

    public class Image : Graphic
    {
        public Sprite sprite;
    }

    public class RawImage : Graphic
    {
        public Texture texture;
    }

    public class Text : Graphic
    {
        public string text;
    }

    public class Button : Behaviour
    {
    }

    public class Slider : Behaviour
    {
        public float value;
    }
}
