/*
 * Slides the tile between its start position and a point MoveDistance away along one axis, driven
 * only by how far the ball is along the group's local z. Initialize derives the end point.
 * UpdateElement turns the z gap into a clamped percent. PlayByPercent eases the tile toward the
 * end as that percent rises to zero.
 */
using User;
using UnityEngine;

public class Tile_MoveAllDir : BaseTile
{
    [System.Serializable]
    public struct TileData
    {
        public TileDirection MoveDirection;
        public float MoveDistance;
        public float BeginDistance;
        public float SpeedScaler;
    }

    private const float Half_Pi = Mathf.PI / 2f;

    public TileData data;

    //动作起始坐标
    private Vector3 beginPos;
    //结束坐标
    private Vector3 endPos;

    public Tile_MoveAllDir()
    {

    }

    public override void Initialize()
    {
        base.Initialize();
        beginPos = StartLocalPos;
        // Only the magnitude is kept; direction comes from MoveDirection alone, so a negative
        // saved distance still moves the tile the listed way.
        data.MoveDistance = Mathf.Abs(data.MoveDistance);
        if( data.MoveDirection == TileDirection.Down) {
            endPos = beginPos + new Vector3(0f, -data.MoveDistance, 0f);
        } else if (data.MoveDirection == TileDirection.Up) {
            endPos = beginPos + new Vector3(0f, data.MoveDistance, 0f);
        } else if (data.MoveDirection == TileDirection.Left) {
            endPos = beginPos + new Vector3(-data.MoveDistance, 0f, 0f);
        } else if (data.MoveDirection == TileDirection.Right) {
            endPos = beginPos + new Vector3(data.MoveDistance, 0f, 0f);
        } else if (data.MoveDirection == TileDirection.Forward) {
            endPos = beginPos + new Vector3(0f, 0f, data.MoveDistance);
        } else if (data.MoveDirection == TileDirection.Backward) {
            endPos = beginPos + new Vector3(0f, 0f, -data.MoveDistance);
        }
        data.SpeedScaler = Mathf.Abs(data.SpeedScaler);
    }

    public override void UpdateElement()
    {
        Vector3 ballPos =  groupTransform.InverseTransformPoint(Ball.BallPosition);
        Vector3 curPos = groupTransform.InverseTransformPoint(transform.position);
        float distance = ballPos.z - curPos.z + data.BeginDistance;
        PlayByPercent(GetPercent(distance));
    }

    public override float GetPercent(float distance)
    {
        // Clamped to [-1, 1]; for example, a gap of -4 with SpeedScaler 0.5 gives -1, which holds
        // the tile at its start position.
        return Mathf.Min(1, Mathf.Max(-1, distance * data.SpeedScaler));
    }

    public override void PlayByPercent(float percent)
    {
        if(percent < 0) {
            // The lerp factor works out to 1 - cos((1+percent)·π/2): percent -1 gives 0 (start),
            // -0.5 gives about 0.29, and 0 gives 1 (end).
            percent = (1+percent)*Half_Pi;
            transform.localPosition = Vector3.Lerp(beginPos, endPos, 1-Mathf.Sin(percent+Half_Pi));
        } else {
            transform.localPosition = endPos;
        }
    }

    public override void Read(string info)
    {
        data = JsonUtility.FromJson<TileData>(info);
    }

    public override string Write()
    {
        return JsonUtility.ToJson(data);
    }
}
