// Stand-in for UnityEngine's RectTransformUtility: screen points are taken as world units and a
// rect's position as its bottom-left corner, so a local point runs from 0 to size across the rect.
namespace UnityEngine
{
    public static class RectTransformUtility
    {
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            Vector3 corner = rect.position;
            localPoint = new Vector2(screenPoint.x - corner.x, screenPoint.y - corner.y);
            return true;
        }
    }
}
