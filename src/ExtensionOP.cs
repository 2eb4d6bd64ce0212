using UnityEngine;

public static class ExtensionOP
{
    /// <summary>
    /// The point on the UI camera's plane (z 0) that shows over worldPosition as seen by the world
    /// camera: world to screen, then screen to UI world.
    /// </summary>
    public static Vector3 PositionBy3DWorldPosition(Camera worldCamera, Camera uiCamera, Vector3 worldPosition)
    {
        Vector3 screen = worldCamera.WorldToScreenPoint(worldPosition);
        screen.z = 0f;
        Vector3 position = uiCamera.ScreenToWorldPoint(screen);
        position.z = 0f;
        return position;
    }
}
