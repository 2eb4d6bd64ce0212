using System.Collections.Generic;
using UnityEngine;

public static class ViewTools
{
    /// <summary>
    /// Name to object for the root and every descendant, active or not, walked depth first; when
    /// names repeat, the first one found is kept.
    /// </summary>
    public static Dictionary<string, GameObject> collectAllGameObjects(GameObject root)
    {
        Dictionary<string, GameObject> result = new Dictionary<string, GameObject>();
        Collect(root.transform, result);
        return result;
    }

    private static void Collect(Transform node, Dictionary<string, GameObject> result)
    {
        if (!result.ContainsKey(node.gameObject.name))
        {
            result.Add(node.gameObject.name, node.gameObject);
        }
        for (int i = 0; i < node.childCount; i++)
        {
            Collect(node.GetChild(i), result);
        }
    }

    /// <summary>
    /// A click on go runs the delegate; it goes through the same UIEventListener.onClick as the
    /// views that set onClick themselves.
    /// </summary>
    public static void subscribeButtonEvent(GameObject go, EventDelegate eventDelegate)
    {
        UIEventListener.Get(go).onClick += delegate(GameObject sender) { eventDelegate.Execute(); };
    }
}
