// Stands in for the Unity engine's UI: values only, nothing is drawn.
namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        public float fillAmount = 1;
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Shadow : Behaviour
    {
        public Color effectColor;
    }

    public class Scrollbar : Behaviour
    {
        public void Select() { }
    }

    public class InputField : Behaviour
    {
        public string text = "";
    }
}
