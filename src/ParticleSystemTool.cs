using UnityEngine;

public static class ParticleSystemTool
{
    /// <summary>
    /// There is no particle system here: playing an effect (re)activates its object and every
    /// child, so whatever starts on enable starts again.
    /// </summary>
    public static void Play(GameObject go)
    {
        if (!go)
        {
            return;
        }
        go.SetActive(false);
        ActivateChildren(go.transform);
        go.SetActive(true);
    }

    private static void ActivateChildren(Transform node)
    {
        for (int i = 0; i < node.childCount; i++)
        {
            node.GetChild(i).gameObject.SetActive(true);
            ActivateChildren(node.GetChild(i));
        }
    }
}
