/*
 * Extension methods that turn a world position into a screen point, or into a point local to a
 * canvas, with Camera.main filling in any camera not passed.
 */
using UnityEngine;

public static class Vector3Extension
{
    public static Vector2 ToScreenPositionCaseScreenSpaceOverlay(this Vector3 position)
    {
        return ToScreenPositionCaseScreenSpaceOverlay(position, Camera.main);
    }

    public static Vector2 ToScreenPositionCaseScreenSpaceOverlay(this Vector3 position, Camera camera)
    {
        return RectTransformUtility.WorldToScreenPoint(camera, position);
    }

    /// <summary>
    /// The two-argument overload uses Camera.main for both cameras; the three-argument one uses it
    /// for the world camera only.
    /// </summary>
    public static Vector2 ToScreenPositionCaseScreenSpaceCamera(this Vector3 position, Canvas canvas)
    {
        return ToScreenPositionCaseScreenSpaceCamera(position, canvas, Camera.main);
    }

    public static Vector2 ToScreenPositionCaseScreenSpaceCamera(this Vector3 position, Canvas canvas, Camera uiCamera)
    {
        return ToScreenPositionCaseScreenSpaceCamera(position, canvas, uiCamera, Camera.main);
    }

    public static Vector2 ToScreenPositionCaseScreenSpaceCamera(this Vector3 position, Canvas canvas, Camera uiCamera, Camera worldCamera)
    {
        // The world camera projects to screen pixels, then the canvas RectTransform converts them
        // to its local space as seen by uiCamera.
        var point = RectTransformUtility.WorldToScreenPoint(worldCamera, position);

        var screenPoint = Vector2.zero;
        RectTransformUtility.ScreenPointToLocalPointInRectangle(canvas.GetComponent<RectTransform>(), point, uiCamera, out screenPoint);

        return screenPoint;
    }
}
