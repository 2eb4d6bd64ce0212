// Stand-in for the NGUI UI kit's UIWidget: the base of labels and sprites, holding color and alpha; nothing is drawn.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    public Color color = new Color(1f, 1f, 1f, 1f);

    public float alpha
    {
        get { return color.a; }
        set { Color c = color; c.a = value; color = c; }
    }
}
