// Stand-in for PreviewScreenUtil, outside code: the screen rectangle, in pixels, that an object's
// renderer (a one-unit sprite scaled by the object) covers through Camera.main.
using UnityEngine;

public static class PreviewScreenUtil
{
    public static Rect getObjectBounds(GameObject target)
    {
        Camera camera = Camera.main;
        float pixelsPerUnit = Screen.height / (2 * camera.orthographicSize);
        Vector3 scale = target.transform.localScale;
        Vector3 offset = target.transform.position - camera.transform.position;
        return new Rect(Screen.width / 2f + (offset.x - scale.x / 2) * pixelsPerUnit, Screen.height / 2f + (offset.y - scale.y / 2) * pixelsPerUnit,
            scale.x * pixelsPerUnit, scale.y * pixelsPerUnit);
    }
}
