/*
 * Moves a transform along a sampled path one frame at a time. SetAutoPath gathers a model's child
 * positions into the point array, starting from the transform's own position. Each AutoMoveForward
 * call then takes a step toward the current target, and a blended rotation, from
 * GetAutoPlayMovement. The target lookups share the point index and the rotation blend factor, and
 * advance the index when a point is reached or already lies behind.
 */
using UnityEngine;
using System.Collections.Generic;

public class AutoMovePath 
{
    float autoTimeCounter = 0f;
    #region field
    [HideInInspector]
    public Vector3 ForwardMovement = Vector3.zero;
    public float SpeedForward = 5f;
    
    Transform transform;


    float MovedDistance = 0;
    Vector3[] pathPoint;
    /// <summary>
    /// Index of the point being steered toward; it equals the array length once the path is done.
    /// </summary>
    int tagetPointIndex = 0;
    #endregion

	#region Property

    static AutoMovePath _autoMovePath = null;

    public void BeginAutoMove(System.Object obj)
    {
        autoTimeCounter = 0;
    }

    /// <summary>
    /// Requires SetAutoPath first; at speed 5 and a 0.02 s frame each step is 0.1 units.
    /// </summary>
    public void AutoMoveForward()
    {
        Quaternion rotate;
        ForwardMovement = GetAutoPlayMovement(out rotate);

        transform.rotation = rotate;
        transform.position += ForwardMovement;
        MovedDistance += ForwardMovement.magnitude;
    }

    /// <summary>
    /// The instance is created on first read, and assigning null makes the next read build a fresh
    /// one.
    /// </summary>
    public static AutoMovePath autoMovePath
    {
        get
        {
            if (_autoMovePath == null)
            {
                _autoMovePath = new AutoMovePath();
            }
            return _autoMovePath;
        }
        set
        {
            _autoMovePath = value;
        }
        
    }

    #endregion


    #region Method

    public void SetAutoPath(BezierPathData _pathdata, Transform _transform)
    {
        transform = _transform;

        tagetPointIndex = 0;
        GameObject model = _pathdata.m_model;
        this.SpeedForward = _pathdata.m_speed;

        System.Collections.Generic.List<Vector3> points = new List<Vector3>(); 
        for (int i = 0; i < model.transform.childCount; i++)
        {
            Transform pointT = model.transform.GetChild(i);
            if (pointT != null)
            {
                points.Add(pointT.transform.position);
            } 
        }
        // The path starts from where the transform is now, so the model needs at least one child.
        points[0] = this.transform.position;

        // GetAutoTargetPoint returns Vector3.zero when the path is finished.
        pathPoint = Bezier.GetPathByPositions(points.ToArray(), 3);
    }

    public Vector3 GetAutoPlayMovement(out Quaternion rotate)
    {
        Vector3 tagetPoint = GetAutoTargetPoint();
        // A point at the world origin is a real target while the path is not finished.
        if (tagetPoint != Vector3.zero || tagetPointIndex < pathPoint.Length)
        {
            Vector3 direction = tagetPoint - transform.position;
            Vector3 moveDir = direction.normalized;
            Quaternion quaternDir = Quaternion.LookRotation(direction);
            // The blend factor is reset to zero on each new target; at speed 5 and 0.02 s it grows
            // by 0.03 per frame, so the rotation fully faces the target after about 34 frames.
            rangTime += Time.smoothDeltaTime * SpeedForward * 0.3f;
            rotate = Quaternion.Lerp(transform.rotation, quaternDir, rangTime);
            return moveDir * Time.deltaTime * SpeedForward;
        }
        else
        {
            rotate = transform.rotation;
            return Vector3.zero;
        }

    }

    float rangTime = 0;
    Vector3 GetAutoTargetPoint()
    {
        if (tagetPointIndex== 0)
        {
            rangTime = 0;
        }
        if (tagetPointIndex >= pathPoint.Length)
        {
            return Vector3.zero;
        }
        // Within 0.05 units the point counts as reached and the index moves on.
        if ((transform.position - pathPoint[tagetPointIndex]).magnitude <= 0.05f)
        {
            tagetPointIndex++;
            rangTime = 0;
            if (tagetPointIndex >= pathPoint.Length)
            {
                return Vector3.zero;
            }
            Vector3 retValue = GetUsefulNextTargetPoint();
            return retValue;
        }
        else
        {
            if (tagetPointIndex >= pathPoint.Length)
            {
                return Vector3.zero;
            }
            Vector3 retValue = GetUsefulNextTargetPoint();
            return retValue;
        }
    }
     
 

    Vector3 GetUsefulNextTargetPoint()
    {
        Vector3 AB = pathPoint[tagetPointIndex];
        Vector3 AV = AB - transform.position;
        Vector3 BC = Vector3.zero;
        if (tagetPointIndex + 1 < pathPoint.Length)
        {
            BC = pathPoint[tagetPointIndex + 1] - pathPoint[tagetPointIndex];
        }
        // The last point has no next segment, so the direction of the final segment into it is
        // used instead.
        if ((tagetPointIndex + 1) == pathPoint.Length)
        {
            BC = pathPoint[tagetPointIndex] - pathPoint[tagetPointIndex - 1];
        }

        // A non-positive dot product means the target lies behind the transform relative to the
        // path direction at that point, so it is skipped rather than turned back to.
        if (Vector3.Dot(BC, AV) <= 0)
        {
            this.tagetPointIndex++;
            rangTime = 0;
            GetAutoTargetPoint();
        }
        // Clamping keeps the index inside the array even after a skip has pushed it past the end.
        return pathPoint[Mathf.Min(tagetPointIndex, pathPoint.Length - 1)];
    } 


    #endregion


}
