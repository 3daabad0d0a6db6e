// Stand-in for the Unity engine's UI types, which can't run here: the members the game's scripts
// call. Nothing is drawn; the host reads these to print the screen.
namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text = "";
    }

    public class Button : Component
    {
        public bool interactable = true;
    }

    public class Slider : Component
    {
        public float value;
        public float maxValue = 1;
    }

    public class Image : Component
    {
        public Sprite sprite;
    }
}
