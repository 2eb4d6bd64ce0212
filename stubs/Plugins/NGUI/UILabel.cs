// Stand-in for the NGUI UI kit's UILabel: holds text and color; nothing is drawn.
public class UILabel : UIWidget
{
    public string text = string.Empty;
}
