/*
 * Moves a GameObject or Transform to one of nine screen anchors, optionally pushed inward by a
 * pixel offset, while keeping its distance from the camera. The eight public overloads only fill
 * in defaults (a zero offset and Camera.main) and pass everything to DoScreenPlacement.
 * DoScreenPlacement converts the chosen screen point into world space.
 */
using UnityEngine;

public static class ScreenPlacementExtension
{
    public static void ScreenPlacement(this GameObject target, ScreenPosition position)
    {
        target.transform.DoScreenPlacement(position, Vector2.zero, Camera.main);
    }

    public static void ScreenPlacement(this GameObject target, ScreenPosition position, Camera renderingCamera)
    {
        target.transform.DoScreenPlacement(position, Vector2.zero, renderingCamera);
    }

    public static void ScreenPlacement(this GameObject target, ScreenPosition position, Vector2 pixelsFromEdge)
    {
        target.transform.DoScreenPlacement(position, pixelsFromEdge, Camera.main);
    }

    public static void ScreenPlacement(this GameObject target, ScreenPosition position, Vector2 pixelsFromEdge, Camera renderingCamera)
    {
        target.transform.DoScreenPlacement(position, pixelsFromEdge, renderingCamera);
    }

    public static void ScreenPlacement(this Transform target, ScreenPosition position)
    {
        target.transform.DoScreenPlacement(position, Vector2.zero, Camera.main);
    }

    public static void ScreenPlacement(this Transform target, ScreenPosition position, Camera renderingCamera)
    {
        target.transform.DoScreenPlacement(position, Vector2.zero, renderingCamera);
    }

    public static void ScreenPlacement(this Transform target, ScreenPosition position, Vector2 pixelsFromEdge)
    {
        target.transform.DoScreenPlacement(position, pixelsFromEdge, Camera.main);
    }

    public static void ScreenPlacement(this Transform target, ScreenPosition position, Vector2 pixelsFromEdge, Camera renderingCamera)
    {
        target.transform.DoScreenPlacement(position, pixelsFromEdge, renderingCamera);
    }

    static void DoScreenPlacement(this Transform target, ScreenPosition position, Vector2 pixelsFromEdge, Camera renderingCamera)
    {
        // The object goes to the world origin if position matches none of the nine cases.
        Vector3 newPosition = Vector3.zero;

        // distance from camera to object
        float distanceInWorldUnitsFromCamera = -renderingCamera.transform.position.z + target.position.z;

        // ScreenToWorldPoint reads z as world units in front of the camera, so the z difference
        // keeps the object's depth for a camera looking along +z.
        switch (position)
        {
            case ScreenPosition.UpperLeft:
                // Offsets point inward from the named edge. x is added in the left and middle
                // columns and subtracted on the right; y is subtracted in the top and middle rows
                // and added at the bottom. With (10,20) on an 800x600 screen, UpperLeft gives the
                // screen point (10,580).
                newPosition = renderingCamera.ScreenToWorldPoint(new Vector3(pixelsFromEdge.x, Screen.height - pixelsFromEdge.y, distanceInWorldUnitsFromCamera));
                break;
            case ScreenPosition.UpperMiddle:
                // Screen.width / 2 is integer division, so an odd width of 801 gives 400.
                newPosition = renderingCamera.ScreenToWorldPoint(new Vector3(Screen.width / 2 + pixelsFromEdge.x, Screen.height - pixelsFromEdge.y, distanceInWorldUnitsFromCamera));
                break;
            case ScreenPosition.UpperRight:
                // With (10,20) on an 800x600 screen this gives (790,580).
                newPosition = renderingCamera.ScreenToWorldPoint(new Vector3(Screen.width - pixelsFromEdge.x, Screen.height - pixelsFromEdge.y, distanceInWorldUnitsFromCamera));
                break;
            case ScreenPosition.Left:
                newPosition = renderingCamera.ScreenToWorldPoint(new Vector3(pixelsFromEdge.x, Screen.height / 2 - pixelsFromEdge.y, distanceInWorldUnitsFromCamera));
                break;
            case ScreenPosition.Middle:
                // At the centre, a positive x moves the point right and a positive y moves it
                // down.
                newPosition = renderingCamera.ScreenToWorldPoint(new Vector3(Screen.width / 2 + pixelsFromEdge.x, Screen.height / 2 - pixelsFromEdge.y, distanceInWorldUnitsFromCamera));
                break;
            case ScreenPosition.Right:
                newPosition = renderingCamera.ScreenToWorldPoint(new Vector3(Screen.width - pixelsFromEdge.x, Screen.height / 2 - pixelsFromEdge.y, distanceInWorldUnitsFromCamera));
                break;
            case ScreenPosition.LowerLeft:
                newPosition = renderingCamera.ScreenToWorldPoint(new Vector3(pixelsFromEdge.x, pixelsFromEdge.y, distanceInWorldUnitsFromCamera));
                break;
            case ScreenPosition.LowerMiddle:
                newPosition = renderingCamera.ScreenToWorldPoint(new Vector3(Screen.width / 2 + pixelsFromEdge.x, pixelsFromEdge.y, distanceInWorldUnitsFromCamera));
                break;
            case ScreenPosition.LowerRight:
                newPosition = renderingCamera.ScreenToWorldPoint(new Vector3(Screen.width - pixelsFromEdge.x, pixelsFromEdge.y, distanceInWorldUnitsFromCamera));
                break;
        }

        // Only the position changes; rotation and scale stay as they were.
        target.transform.position = newPosition;
    }
}
