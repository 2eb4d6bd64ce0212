/*
 * Enumerates five kinds of tile-map objects: tile, enemy, midground, trigger and Midi.
 */
namespace User.TileMap
{
    public enum TileObjectType
    {
        Tile,
        Enemy,
        Midground,
        Trigger,
        Midi
    }
}
