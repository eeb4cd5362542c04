// Stand-in for Unity's UI components: they hold their values; nothing is drawn.
namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public Color color = new Color(1, 1, 1);
    }

    public class Image : Graphic
    {
        private float fill = 1;

        public Sprite sprite;

        /// <summary>
        /// Clamped to 0..1, as Unity does.
        /// </summary>
        public float fillAmount
        {
            get => fill;
            set => fill = Mathf.Clamp01(value);
        }
    }

    public class Text : Graphic
    {
        public string text = "";
    }
}
