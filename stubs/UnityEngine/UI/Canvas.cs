// Stand-in of UnityEngine's Canvas, CanvasRenderer and RectTransformUtility (no rendering; screen space = world space).
namespace UnityEngine
{
    public sealed class Canvas : Behaviour
    {
        [SerializeField] Camera m_WorldCamera;

        public Camera worldCamera { get { return m_WorldCamera; } set { m_WorldCamera = value; } }
    }

    public sealed class CanvasRenderer : Component { }

    public static class RectTransformUtility
    {
        // Screen point into the rect's local space; the camera is ignored (overlay canvas).
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            localPoint = rect.InverseTransformPoint(new Vector3(screenPoint.x, screenPoint.y, 0f));
            return true;
        }
    }
}
