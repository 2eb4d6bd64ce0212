// Stand-in for the NGUI UI kit's UICamera: names the UI camera and lets the host click an object by name.
using System.Collections.Generic;
using UnityEngine;

public class UICamera : MonoBehaviour
{
    static readonly List<UICamera> list = new List<UICamera>();

    // The Camera beside the first live, active UICamera; null when there is none.
    public static Camera mainCamera
    {
        get
        {
            foreach (UICamera cam in list)
            {
                if (cam && cam.enabled && cam.gameObject.activeInHierarchy) return cam.GetComponent<Camera>();
            }
            return null;
        }
    }

    public void Awake()
    {
        list.Add(this);
    }

    public void OnDestroy()
    {
        list.Remove(this);
    }

    // Host API: clicks the first active object with that name whose UIEventListener has an onClick.
    public static bool Click(string objectName)
    {
        foreach (GameObject root in EngineLoop.RootObjects())
        {
            UIEventListener listener = FindListener(root.transform, objectName);
            if (listener != null)
            {
                listener.OnClick();
                return true;
            }
        }
        return false;
    }

    static UIEventListener FindListener(Transform t, string objectName)
    {
        if (!t.gameObject.activeInHierarchy) return null;
        if (t.gameObject.name == objectName)
        {
            UIEventListener listener = t.gameObject.GetComponent<UIEventListener>();
            if (listener != null && listener.onClick != null) return listener;
        }
        for (int i = 0; i < t.childCount; i++)
        {
            UIEventListener found = FindListener(t.GetChild(i), objectName);
            if (found != null) return found;
        }
        return null;
    }
}
