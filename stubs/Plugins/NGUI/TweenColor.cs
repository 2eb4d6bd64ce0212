// Stand-in for the NGUI UI kit's TweenColor: tweens the color of the UIWidget (label, sprite) on
// its object; an object without a widget has nothing to tint.
using UnityEngine;

public class TweenColor : UITweener
{
    public Color from = new Color(1f, 1f, 1f, 1f);
    public Color to = new Color(1f, 1f, 1f, 1f);

    protected override void OnUpdate(float factor)
    {
        UIWidget widget = GetComponent<UIWidget>();
        if (widget != null) widget.color = Color.Lerp(from, to, factor);
    }
}
