// Stand-in for UnityEngine.UI.Graphic, Text and Image: a coloured UI element, a text label and a picture.
namespace UnityEngine.UI
{
    public abstract class Graphic : MonoBehaviour
    {
        public Color color { get; set; } = Color.white;
    }

    public class Text : Graphic
    {
        public string text { get; set; } = "";

        public int fontSize { get; set; } = 14;

        public int resizeTextMaxSize { get; set; } = 40;

        public float lineSpacing { get; set; } = 1f;
    }

    public class Image : Graphic
    {
        public Sprite sprite { get; set; }
    }
}
