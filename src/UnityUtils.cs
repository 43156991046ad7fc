/*
 * Converts the current mouse position into a point local to the given transform's RectTransform,
 * as seen through the main camera.
 */
using UnityEngine;

public static class UnityUtils {


    public static Vector2 MousePosition(this Transform transform)
    {
        Vector2 position;
        RectTransformUtility.ScreenPointToLocalPointInRectangle(transform as RectTransform, Input.mousePosition, Camera.main, out position);
        return position;
    }
}
