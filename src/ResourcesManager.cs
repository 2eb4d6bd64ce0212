using UnityEngine;

public static class ResourcesManager
{
    /// <summary>
    /// Loads from Resources/ (null, with a warning, when nothing is at that path).
    /// </summary>
    public static T Load<T>(string path) where T : Object
    {
        T asset = Resources.Load<T>(path);
        if (asset == null)
        {
            Debug.LogWarning("ResourcesManager: nothing at " + path);
        }
        return asset;
    }
}
