using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Runs coroutines on one hidden host that lives across scenes, so they keep running when the view
/// or element that started them is hidden. Several coroutines may run under one type at once
/// (TriggerFallingBlock starts one per block); DestroyCoroutine stops every one of that type.
/// </summary>
public static class CoroutineManager
{
    private class Host : MonoBehaviour
    {
    }

    private static Host s_host;
    // DestroyCoroutine moves a type to its next generation; older runs stop at their next step.
    private static Dictionary<CoroutineManagerType, int> s_generation = new Dictionary<CoroutineManagerType, int>();

    public static void CreateCoroutine(CoroutineManagerType type, IEnumerator routine)
    {
        if (!s_host)
        {
            GameObject go = new GameObject("CoroutineManager");
            Object.DontDestroyOnLoad(go);
            s_host = go.AddComponent<Host>();
        }
        s_host.StartCoroutine(Run(type, Generation(type), routine));
    }

    public static void DestroyCoroutine(CoroutineManagerType type)
    {
        s_generation[type] = Generation(type) + 1;
    }

    private static int Generation(CoroutineManagerType type)
    {
        int generation;
        s_generation.TryGetValue(type, out generation);
        return generation;
    }

    private static IEnumerator Run(CoroutineManagerType type, int generation, IEnumerator routine)
    {
        while (Generation(type) == generation && routine.MoveNext())
        {
            yield return routine.Current;
        }
    }
}
