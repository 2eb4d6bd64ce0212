/// <summary>
/// Analytics event ids sent with UmengUtils.m_builder.SendMessageByID.
/// </summary>
public enum GAEventType
{
    LEVEL0PERCENT,
    LEVEL1PERCENT,
    LEVEL0KEY,
    LEVEL1KEY
}
