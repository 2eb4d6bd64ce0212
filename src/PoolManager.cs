using System.Collections.Generic;
using UnityEngine;

public class PoolManager
{
    public static readonly PoolManager instance = new PoolManager();

    public EffectPool effectPool = new EffectPool(CommonDefine.ResourcesPath_Effect);
}

/// <summary>
/// Effects are the prefabs at path + name. DoSpawn reuses a despawned copy of that effect or
/// instantiates a new one; with a parent, pos and rot are local to it. A spawned effect stays
/// until Despwan deactivates it and keeps it for the next DoSpawn of its name.
/// </summary>
public class EffectPool
{
    private string m_path;
    private Dictionary<string, Stack<Transform>> m_free = new Dictionary<string, Stack<Transform>>();

    public EffectPool(string path)
    {
        m_path = path;
    }

    public Transform DoSpawn(string name, Vector3 pos, Quaternion rot)
    {
        return DoSpawn(name, pos, rot, null);
    }

    public Transform DoSpawn(string name, Vector3 pos, Quaternion rot, Transform parent)
    {
        Transform effect = null;
        Stack<Transform> free;
        // Copies destroyed with a former parent are skipped.
        while (m_free.TryGetValue(name, out free) && free.Count > 0 && !effect)
        {
            effect = free.Pop();
        }
        if (!effect)
        {
            GameObject prefab = ResourcesManager.Load<GameObject>(m_path + name);
            if (!prefab)
            {
                return null;
            }
            effect = (Object.Instantiate(prefab) as GameObject).transform;
            effect.gameObject.name = name;
        }
        effect.parent = parent;
        if (parent != null)
        {
            effect.localPosition = pos;
            effect.localRotation = rot;
        }
        else
        {
            effect.position = pos;
            effect.rotation = rot;
        }
        effect.gameObject.SetActive(true);
        return effect;
    }

    public void Despwan(Transform effect)
    {
        if (!effect || !effect.gameObject.activeSelf)
        {
            return;
        }
        effect.gameObject.SetActive(false);
        effect.parent = null;
        Stack<Transform> free;
        if (!m_free.TryGetValue(effect.gameObject.name, out free))
        {
            free = new Stack<Transform>();
            m_free[effect.gameObject.name] = free;
        }
        free.Push(effect);
    }
}
