// Stand-in for the Unity engine: the UI components (UnityEngine.UI). Nothing is drawn: each keeps what is set.
namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        [SerializeField] float fill = 1;
        // Kept within 0..1, as Unity keeps it.
        public float fillAmount { get { return fill; } set { fill = Mathf.Clamp(value, 0, 1); } }
        public void SetNativeSize() { }
    }

    public class Text : Graphic
    {
        public string text;
    }

    public class Button : Behaviour
    {
        public bool interactable = true;
        public Image image => GetComponent<Image>();
    }
}

namespace UnityEngine.Events
{
    // Stand-in for the Unity engine: SDKManager names this namespace; it needs no more than the name.
    public delegate void UnityAction();
}
