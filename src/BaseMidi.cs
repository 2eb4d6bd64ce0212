using User.TileMap;

/// <summary>
/// A chart marker placed where the ball was when a beat came (MidiDataController).
/// </summary>
public class BaseMidi : BaseElement
{
    public override TileObjectType GetTileObjectType
    {
        get { return TileObjectType.Midi; }
    }
}
