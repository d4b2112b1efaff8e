// Stand-in for Unity's Canvas, CanvasGroup and RectTransformUtility: a root canvas spans the screen in pixels; nothing is laid out or drawn.
namespace UnityEngine
{
    [RequireComponent(typeof(RectTransform))]
    public sealed class Canvas : Behaviour
    {
        float m_ScaleFactor = 1f;

        public float scaleFactor { get { return m_ScaleFactor; } set { m_ScaleFactor = value; Fit(); } }

        public static void ForceUpdateCanvases() { }

        internal override void OnEngineEnable() { Fit(); }

        // A screen-space overlay root canvas: its world space is screen pixels, its size the screen over the scale factor.
        void Fit()
        {
            RectTransform rt = gameObject != null ? transform as RectTransform : null;
            if (rt == null || rt.parent != null || m_ScaleFactor <= 0f) return;
            rt.localPosition = new Vector3(Screen.width / 2f, Screen.height / 2f, 0f);
            rt.localScale = new Vector3(m_ScaleFactor, m_ScaleFactor, m_ScaleFactor);
            rt.sizeDelta = new Vector2(Screen.width / m_ScaleFactor, Screen.height / m_ScaleFactor);
        }
    }

    public sealed class CanvasGroup : Behaviour
    {
        float m_Alpha = 1f;
        bool m_Interactable = true, m_BlocksRaycasts = true;

        public float alpha { get { return m_Alpha; } set { m_Alpha = Mathf.Clamp01(value); } }
        public bool interactable { get { return m_Interactable; } set { m_Interactable = value; } }
        public bool blocksRaycasts { get { return m_BlocksRaycasts; } set { m_BlocksRaycasts = value; } }
    }

    public static class RectTransformUtility
    {
        public static Vector2 WorldToScreenPoint(Camera cam, Vector3 worldPoint)
        {
            return cam == null ? new Vector2(worldPoint.x, worldPoint.y) : (Vector2)cam.WorldToScreenPoint(worldPoint);
        }
    }
}
