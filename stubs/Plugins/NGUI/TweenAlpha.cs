// Stand-in for the NGUI UI kit's TweenAlpha: tweens the alpha of the UIWidget (label, sprite) on
// its object; an object without a widget (a panel) has nothing to fade.
using UnityEngine;

public class TweenAlpha : UITweener
{
    public float from = 1f;
    public float to = 1f;

    protected override void OnUpdate(float factor)
    {
        UIWidget widget = GetComponent<UIWidget>();
        if (widget != null) widget.alpha = from + (to - from) * factor;
    }
}
