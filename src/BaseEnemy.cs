using UnityEngine;
using User.TileMap;

/// <summary>
/// Base of the enemies. A child collider named "death" (or "stumbledeath") kills the ball by its
/// name alone; the hooks are empty so subclasses override only those they need.
/// </summary>
public class BaseEnemy : BaseElement
{
    public override TileObjectType GetTileObjectType
    {
        get { return TileObjectType.Enemy; }
    }

    public override void Reset()
    {
        base.Reset();
        transform.localPosition = StartLocalPos;
    }

    public virtual void TriggerEnter(Ball ball)
    {
    }

    public virtual void TriggerEnter(Collider collider)
    {
    }
}
