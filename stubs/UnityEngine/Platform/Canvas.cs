// Stand-in for Unity's Canvas, CanvasGroup, CanvasRenderer and RectTransform (own code, not the
// engine's): they keep what callers set; nothing is laid out or drawn.
namespace UnityEngine
{
    public class Canvas : Behaviour
    {
        public bool overridePixelPerfect { get; set; }
        public bool pixelPerfect { get; set; }
        public bool overrideSorting { get; set; }
        public int sortingOrder { get; set; }
    }

    public class CanvasGroup : Component
    {
        [SerializeField] float m_Alpha = 1f;

        // Kept between 0 and 1.
        public float alpha { get { return m_Alpha; } set { m_Alpha = Mathf.Clamp01(value); } }
        public bool interactable { get; set; } = true;
        public bool blocksRaycasts { get; set; } = true;
    }

    public class CanvasRenderer : Component
    {
        float _alpha = 1f;

        public void SetAlpha(float alpha) { _alpha = alpha; }
    }

    // A transform with UI layout values. anchoredPosition is the local position's x and y.
    public class RectTransform : Transform
    {
        public Vector2 anchorMin { get; set; } = new Vector2(0.5f, 0.5f);
        public Vector2 anchorMax { get; set; } = new Vector2(0.5f, 0.5f);
        public Vector2 sizeDelta { get; set; } = new Vector2(100f, 100f);

        public Vector2 anchoredPosition
        {
            get { var p = localPosition; return new Vector2(p.x, p.y); }
            set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
        }
    }
}
