// Stand-in for the NGUI UI kit's UISprite: holds the fill amount (and color/alpha from UIWidget); nothing is drawn.
public class UISprite : UIWidget
{
    public float fillAmount = 1f;
}
