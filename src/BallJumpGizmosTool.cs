/*
 * Previews a jump arc as Scene-view gizmos. init turns targetObject to the facing chosen by
 * ballDirection and moves this object onto it. It then sets up a jump of m_jumpDistance along that
 * facing, peaking at m_jumpY, and samples the path by calling Jumping repeatedly; each call
 * appends one position to posList. OnDrawGizmos reruns init on every draw and connects the
 * samples, and the OnGUI button reruns it at play time.
 */
using UnityEngine;
using System.Collections.Generic;

public class BallJumpGizmosTool : MonoBehaviour
{

    #region 跳跃函数

    private float jumpBeginY = 0;

    private Vector3 jumpBeginPos;

    private Vector3 jumpEndPos;

    private Vector3 jumpDir;

    private float jumpDistance;

    private float jumpHeightY;

    #endregion



    Transform pathTransform;

    [SerializeField]
    public TurnDirection ballDirection;

    [SerializeField]
    public Transform targetObject;

    #region 小球跳跃


    //小球位置
    private Vector3 BallPosition;

    #endregion


    [SerializeField]
    public float m_jumpDistance;

    [SerializeField]
    public float m_jumpY;

    [SerializeField]
    public float m_targetR = 0.5f;

    public int m_drawPoint = 40;
    public void init()
    {
        if (targetObject == null)
            return;
        SetForward();

        BallPosition = targetObject.position;

        gameObject.transform.position = BallPosition;

        BeginJump(BallPosition, targetObject.transform.position + m_jumpDistance * targetObject.transform.forward, targetObject.transform.forward, m_jumpY);

        posList = new List<Vector3>();

        // Runs Jumping m_drawPoint + 1 times, so the default of 40 gives 41 samples.
        for (int i = 0; ; i++)
        {
            Jumping();
            if (i == m_drawPoint)
                break;
        }
    }
    void BeginJump(Vector3 beginPos, Vector3 endPos, Vector3 normalDir, float heightY)
    {        
        // Reads the transform rather than beginPos; init has just moved this object onto the
        // target, so both give the same height.
        jumpBeginY = transform.position.y;

        jumpBeginPos = beginPos;
        jumpEndPos = endPos;
        jumpDir = normalDir;
        jumpHeightY = heightY;
        jumpDistance = (beginPos - endPos).magnitude;

        BallPosition = targetObject.position;
    }
    public void OnGUI()
    {
        GUILayout.Space(100);
        if (GUILayout.Button("Refresh Draw"))
        {
            this.init();
        }
    }

    private void OnDrawGizmos()
    {
        // Recomputed on every gizmo pass, so inspector edits show at once; with no targetObject,
        // init returns early and the list from the last run is drawn.
        this.init();

        for (int i = 0; i < posList.Count - 1; i++)
        {
            Gizmos.DrawLine(posList[i], posList[i + 1]);

            // Marks every fifth sample with a small cube.
            if (i % 5 == 0)
            {
                Gizmos.color = Color.red;
                Gizmos.DrawCube(posList[i], 0.16f * Vector3.one);
            }
        }
    }
    
    void UpdateJump()
    {
        float time = Jumping();

        RunForward();

        if (time >= 1f)
        {
        }
    }
    private List<Vector3> posList = new List<Vector3>();

    float Jumping()
    {
        RunForward();
       
        // Signed progress along jumpDir from the start point; while it is negative, the height is
        // left unchanged and only the forward step applies.
        float distanceFromBeginPosToBall = -Vector3.Dot(jumpBeginPos - BallPosition, jumpDir);

        float time = distanceFromBeginPosToBall / jumpDistance;

        if (distanceFromBeginPosToBall >= 0)
        {
            float value = Mathf.Pow(jumpDistance, 2f);
            // Keeps the division below finite when the jump length is zero.
            if (value == 0)
                value = 0.0001f;


            // Parabola that is 0 at the start and at the end and jumpHeightY at the midpoint: with
            // height 2, distance 4 and 1 travelled, 2 - (8/16)·(1-2)² = 1.5. Past the end it drops
            // below the start height.
            float jumpY = jumpHeightY - (4f * jumpHeightY / (value)) * Mathf.Pow(distanceFromBeginPosToBall - (jumpDistance / 2), 2);

            SetPositionY(jumpBeginY + jumpY);

        }

        posList.Add(BallPosition);

        return time;
    }

    /// <summary>
    /// 设置Y
    /// </summary>
    /// <param name="posY"></param>
    void SetPositionY(float posY)
    {
        // Adds m_targetR, so the whole path sits that much above the computed arc.
        BallPosition = new Vector3(BallPosition.x, posY + m_targetR, BallPosition.z);
    }

    //往前走
    void RunForward()
    {
        // Each sample advances GameController.ROLE_SPEED × 0.02 along the facing, so the spacing
        // between samples depends on that speed.
        BallPosition += targetObject.forward * GameController.ROLE_SPEED * 0.02f;
    }

    //设置朝向
    void SetForward()
    {
        // A value not matched below keeps the identity rotation.
        var rotation = Quaternion.Euler(new Vector3(0, 0, 0));
        #region direction
        switch (ballDirection)
        {
            case TurnDirection.FRONT:
                rotation = Quaternion.Euler(new Vector3(0, 0, 0));
                break;
            case TurnDirection.BACK:
                rotation = Quaternion.Euler(new Vector3(0, 180, 0));
                break;
            case TurnDirection.LEFT:
                rotation = Quaternion.Euler(new Vector3(0, -90, 0));
                break;
            case TurnDirection.RIGHT:
                rotation = Quaternion.Euler(new Vector3(0, +90, 0));
                break;
            case TurnDirection.UP:
                rotation = Quaternion.Euler(new Vector3(-90, 0, 0));
                break;
            case TurnDirection.DOWN:
                rotation = Quaternion.Euler(new Vector3(90, 0, 0));
                break;
        }
        #endregion

        targetObject.rotation = rotation;
    }

}
