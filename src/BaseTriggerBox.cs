/*
 * Base for trigger elements: reports Trigger as its tile object type and supplies empty enter,
 * stay and exit hooks for subclasses to override.
 */
using UnityEngine;
using TileMap = User.TileMap;

public class BaseTriggerBox : BaseElement
{
    public override TileMap.TileObjectType GetTileObjectType
    {
        get { return TileMap.TileObjectType.Trigger; }
    }

    public virtual void TriggerEnter(Ball ball)
    {

    }

    public virtual void TriggerEnter(Collider collider)
    {

    }

    public virtual void TriggerStay(Collider collider)
    {

    }

    public virtual void TriggerExit(Ball ball)
    {

    }
}
