using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps every view by its GetName. A view is subscribed to the EventSystem when it is registered
/// (each view's HandleEvent ignores events until OnCreate has built it). The first OpenView builds
/// the view's object with OnCreate (again if that object has been destroyed); OpenView shows it and
/// calls OnOpen, CloseView hides it and calls OnClose. A view is open while its object is active.
/// </summary>
public class ViewModuleManager : Singleton<ViewModuleManager>
{
    private class ViewInfo
    {
        public ViewModule module;
        public ViewLayer layer;
        public MutexType mutex;
        public GameObject gameObject;
    }

    private Dictionary<string, ViewInfo> m_views = new Dictionary<string, ViewInfo>();

    public void RegisterViewModule(ViewModule module, ViewLayer layer, MutexType mutex)
    {
        m_views[module.GetName()] = new ViewInfo { module = module, layer = layer, mutex = mutex };
        module.SubscribeEvents(Singleton<EventSystem>.GetSingleton());
    }

    public void OpenView(string name)
    {
        ViewInfo info;
        if (!m_views.TryGetValue(name, out info))
        {
            Debug.LogWarning("OpenView: no view registered as " + name);
            return;
        }
        // A MUTEX_ONE view closes the other open views of its layer.
        if (info.mutex == MutexType.MUTEX_ONE)
        {
            foreach (KeyValuePair<string, ViewInfo> other in new List<KeyValuePair<string, ViewInfo>>(m_views))
            {
                if (other.Value != info && other.Value.layer == info.layer)
                {
                    CloseView(other.Key);
                }
            }
        }
        if (!info.gameObject)
        {
            info.gameObject = info.module.OnCreate();
        }
        info.gameObject.SetActive(true);
        info.module.OnOpen();
    }

    public void CloseView(string name)
    {
        ViewInfo info;
        if (m_views.TryGetValue(name, out info) && IsOpened(name))
        {
            info.gameObject.SetActive(false);
            info.module.OnClose();
        }
    }

    public bool IsOpened(string name)
    {
        ViewInfo info;
        return m_views.TryGetValue(name, out info) && info.gameObject && info.gameObject.activeSelf;
    }

    public T GetViewModule<T>(string name) where T : class
    {
        ViewInfo info;
        return m_views.TryGetValue(name, out info) ? info.module as T : null;
    }
}
