// Stand-in for the NGUI UI kit's UIGrid: lays its active children out in a row.
using UnityEngine;

public class UIGrid : MonoBehaviour
{
    public float cellWidth = 200f;
    public bool repositionNow;

    public void Update()
    {
        if (!repositionNow) return;
        repositionNow = false;
        Reposition();
    }

    // Active children take slots 0, 1, 2... at x = -cellWidth * slot, counting leftward as
    // GamePlayingViewModule's key slots do.
    public void Reposition()
    {
        int slot = 0;
        for (int i = 0; i < transform.childCount; i++)
        {
            Transform child = transform.GetChild(i);
            if (!child.gameObject.activeSelf) continue;
            child.localPosition = new Vector3(-cellWidth * slot, 0f, child.localPosition.z);
            slot++;
        }
    }
}
