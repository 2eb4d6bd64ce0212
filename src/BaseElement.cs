using UnityEngine;
using User.TileMap;

/// <summary>
/// Base of every map element (tile, enemy, trigger box, midi marker). RevertMap builds an element
/// from a brush prefab, places it, calls Read with the saved data and then Initialize; UpdateMap
/// calls UpdateElement each playing frame, and DeleteMap calls Reset before the object goes.
/// </summary>
public abstract class BaseElement : MonoBehaviour, ReadOrWrite, IDistancePlayer
{
    /// <summary>
    /// The prefab's "collider" child, used only while editing; off in play.
    /// </summary>
    [HideInInspector]
    public GameObject colider;

    /// <summary>
    /// Local position in the group when the element was set up.
    /// </summary>
    [HideInInspector]
    public Vector3 StartLocalPos;

    public abstract TileObjectType GetTileObjectType { get; }

    public virtual void Initialize()
    {
        StartLocalPos = transform.localPosition;
    }

    public virtual void Reset()
    {
    }

    public virtual void UpdateElement()
    {
    }

    public virtual void Read(string info)
    {
    }

    public virtual string Write()
    {
        return string.Empty;
    }

    public virtual float GetPercent(float distance)
    {
        return distance;
    }

    public virtual void PlayByPercent(float percent)
    {
    }

    public void DebugPlay(float distance)
    {
        PlayByPercent(GetPercent(distance));
    }

    /// <summary>
    /// Unit vector of a direction in the group's local axes.
    /// </summary>
    public static Vector3 DirectionVector(TileDirection direction)
    {
        switch (direction)
        {
            case TileDirection.Left: return new Vector3(-1f, 0f, 0f);
            case TileDirection.Right: return new Vector3(1f, 0f, 0f);
            case TileDirection.Up: return new Vector3(0f, 1f, 0f);
            case TileDirection.Down: return new Vector3(0f, -1f, 0f);
            case TileDirection.Forward: return new Vector3(0f, 0f, 1f);
            default: return new Vector3(0f, 0f, -1f);
        }
    }
}
