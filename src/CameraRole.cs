/*
 * Moves and shakes the camera in new-camera mode, using data carried by TriggerMoveCamera events.
 * CameraForceMoveOpen copies each event's speeds, offsets and move type into fields. LateUpdate
 * then follows the ball by smoothing in Follow and FixedBall, or only re-aims it in Idle; Fixed
 * moves run on TweenPosition and TweenRotation components. Idle orbits by parenting the camera to
 * the TargetRotation pivot, and the CameraMainStart event detaches it, switches to Fixed and
 * schedules the move to the GAME state. Shake is a separate pass that jitters the viewport rect
 * while the static isshakeCamera flag is set.
 */
using UnityEngine;

public class CameraRole : MonoBehaviour
{
    public delegate void onUpdate();
    private onUpdate m_update;

    /// <summary>
    /// Static flag shared by all CameraRole instances; setting it starts one 0.5 s shake. It is
    /// separate from CameraShake1's field of the same name.
    /// </summary>
    public static bool isshakeCamera = false;
    private float fps = 20f;
    private float shakeDelta = 0.005f;
    private float shakeTime;
    private float frameTime;
    /// <summary>
    /// The meanings of moveSpeed and rotateSpeed depend on the mode. In Follow they are a move rate
    /// and a smoothing time, in FixedBall they are rates, and in Fixed they are tween durations in
    /// seconds.
    /// </summary>
    private float moveSpeed = 1f;
    private float rotateSpeed = 1f;
    private float idleDuration = 1f;

    public Camera cam;

    private float smooth = 0.3f;
    private float distance = 5f;
    private float idleDelay;
    private float yVelocity;
    private Vector3 velocity;
    private Vector3 startPos;
    private RaycastHit hit = new RaycastHit();

    private bool canMove;
    private bool isForceMove;
    public Vector2 idleRange = new Vector2(-90f, 90f);

    public Transform TargetRotation;
    
    private float m_IdleRotateAngle;

    private TweenPosition tweenPos;
    private TweenRotation tweenRota;

    private GameObject objNew;

    private Vector3 targetPos;
    private Vector3 lookAtPos;
    /// <summary>
    /// Selects the LateUpdate branch. Fixed has no branch there because the tweens move the camera.
    /// </summary>
    public Trigger_MoveCameraType MoveType = Trigger_MoveCameraType.Idle;
    TriggerMoveCamera currData = null;
    /// <summary>
    /// Data key for the single chained follow-up move that the first Fixed event schedules. It is
    /// incremented to 5 before it is read.
    /// </summary>
    private int endTween = 6;
    private int startTween = 4;

    public void Init()
    {
        // Restructures the hierarchy. An empty object takes the camera's old place under its
        // parent, the camera moves up to its grandparent, and TargetRotation joins it there. Each
        // call lifts the camera one level further, so repeated calls keep changing the hierarchy.
        objNew = new GameObject();
        objNew.transform.parent = transform.parent;
        transform.parent = transform.parent.parent;
        TargetRotation.parent = transform.parent;
        ResetCamera();
        tweenPos = this.GetComponent<TweenPosition>();
        tweenRota = this.GetComponent<TweenRotation>();
    }

    void OnNextTween()
    {
        // Reuses the stored event object with readedData swapped for entry startTween. data.data
        // is untouched, so the move type stays that of the original event.
        currData.readedData = GameDataModule.m_ListMoveCameraData[startTween];
        CameraForceMoveOpen(currData);
        Debug.Log(startTween + " =========================startTween");
    }

    void Start()
    {
        cam = transform.GetComponent<Camera>();
        // Shake settings: 0.5 s long, a new offset at most every 1/40 s, and up to 0.025 of the
        // viewport in each direction.
        shakeTime = 0.5f;
        fps = 40f;
        frameTime = 0.008f;
        shakeDelta = 0.025f;
    }

    void LateUpdate()
    {
        if (isshakeCamera)
        {
            if (shakeTime > 0)
            {
                shakeTime -= Time.deltaTime;
                // When the shake expires, the rect returns to the full screen and the settings are
                // reinstated for the next shake.
                if (shakeTime <= 0)
                {
                    cam.rect = new Rect(0f, 0f, 1f, 1f);
                    isshakeCamera = false;
                    
                    shakeTime = 0.5f;
                    fps = 40f;
                    frameTime = 0.008f;
                    shakeDelta = 0.025f;
                }
                else
                {
                    frameTime += Time.deltaTime;
                    // Throttles the jitter to fps, so at 40 fps a new rect comes every 0.025 s.
                    // For example, a Random.value of 0.8 gives an x offset of 0.025 * 0.6 = 0.015.
                    if (frameTime > (1.0 / fps))
                    {
                        frameTime = 0;
                        cam.rect = new Rect(shakeDelta * (-1 + 2f * Random.value), shakeDelta * (-1 + 2f * Random.value), 1f, 1f);
                    }
                }
            }
        }
  
        // Movement runs only in new-camera mode, while the ball exists and has not entered
        // DropDie.
        if (GameLauncher._gameLancher.isNewCamerMode && Ball.theBall != null && Ball.theBall.CurrentState != BallState.DropDie)
        {

            if (MoveType == Trigger_MoveCameraType.Follow)
            {
                // Yaw is damped toward the ball's with rotateSpeed as the smoothing time. Only the
                // z part of targetPos is rotated by it, so the camera trails along the damped
                // heading while x and y stay world-axis offsets.
                float f1 = Mathf.SmoothDampAngle(transform.eulerAngles.y, Ball.theBall.transform.eulerAngles.y, ref yVelocity, rotateSpeed);

                Vector3 pos = Ball.theBall.transform.position;
                pos += Quaternion.Euler(0, f1, 0) * new Vector3(0, 0, targetPos.z);

                // MoveTowards caps each step at moveSpeed * deltaTime, for example 5 * 0.02 = 0.1
                // units per frame.
                transform.position = Vector3.MoveTowards(transform.position, pos + new Vector3(targetPos.x, targetPos.y, 0), moveSpeed * Time.deltaTime);
                Quaternion tmpRoation = Quaternion.LookRotation(Ball.theBall.transform.position + lookAtPos - transform.position);
                transform.rotation = tmpRoation;
            }
            else if (MoveType == Trigger_MoveCameraType.FixedBall)
            {
                if (transform.position != targetPos)
                {
                    transform.position = Vector3.MoveTowards(transform.position, Ball.theBall.transform.position + targetPos, moveSpeed * Time.deltaTime);
                }

                // Unlike Follow, aiming is eased here: Slerp covers a rotateSpeed * deltaTime
                // fraction of the way each frame.
                Quaternion target = Quaternion.LookRotation(Ball.theBall.transform.position + lookAtPos - transform.position);
                transform.rotation = Quaternion.Slerp(transform.rotation, target, rotateSpeed * Time.deltaTime);
            }
            else if (MoveType == Trigger_MoveCameraType.Idle)
            {
                // In Idle the position comes from the TargetRotation parent, so this only keeps
                // the camera aimed at the ball plus lookAtPos.
                Quaternion target = Quaternion.LookRotation(Ball.theBall.transform.position + lookAtPos - transform.position);
                transform.rotation = target;
            }
        }
    }

    void Awake()
    {
        // Listeners are added in Awake and removed in OnDestroy, so they live as long as the
        // component.
        EventDispatcher.Instance.AddListenerTrigger(EventNameList.CameraForceMoveOpen, CameraForceMoveOpen);
        EventDispatcher.Instance.AddListenerTrigger(EventNameList.SwtichGameState, SwtichGameState);
        EventDispatcher.Instance.AddListenerTrigger(EventNameList.CameraMainStart, EventCameraMainStart);
    }

    void OnDestroy()
    {
        EventDispatcher.Instance.RemoveListenerTrigger(EventNameList.CameraForceMoveOpen, CameraForceMoveOpen);
        EventDispatcher.Instance.RemoveListenerTrigger(EventNameList.SwtichGameState, SwtichGameState);
        EventDispatcher.Instance.RemoveListenerTrigger(EventNameList.CameraMainStart, EventCameraMainStart);
    }

    void EventCameraMainStart(object mData)
    {
        // Leaving Idle turns targetPos from a ball-relative offset into a world point. Reparenting
        // to the pivot's parent detaches the camera from the TargetRotation orbit while keeping
        // its world pose.
        if (MoveType == Trigger_MoveCameraType.Idle)
        {
            MoveType = Trigger_MoveCameraType.Fixed;
            targetPos += Ball.theBall.transform.position;
            transform.parent = transform.parent.parent;
        }
        // Invoke looks the method up by name, so renaming GameStart breaks this without a compile
        // error. The state switch fires idleDelay seconds later.
        Invoke("GameStart", idleDelay);
    }

    void GameStart()
    {
        EventDispatcher.Instance.InvokeTrigger(EventNameList.SwtichGameState, GameState.GAME);
    }

    private void CameraForceMoveOpen(object eventdata)
    {
        // Direct cast: a payload that is not a TriggerMoveCamera throws InvalidCastException.
        TriggerMoveCamera data = (TriggerMoveCamera)eventdata;
        currData = data;

        moveSpeed = data.readedData.moveSpeed;
        rotateSpeed = data.readedData.rotateSpeed;
        idleDuration = data.readedData.idleDuration;
        idleDelay = data.readedData.idleDelay;
        targetPos = data.readedData.toPos;
        lookAtPos = data.readedData.lookAtPos;
        MoveType = data.data.moveType;
        // Places the ball's CameraFollowTransform at the same offset as the camera's target.
        Ball.theBall.CameraFollowTransform.localPosition = targetPos;
        // At spawn points the camera snaps to the ball offset and aims at once instead of easing
        // in.
        if (data.data.isSpawnPoint)
        {
            transform.position = Ball.theBall.transform.position + targetPos;
            Quaternion target = Quaternion.LookRotation(Ball.theBall.transform.position + lookAtPos - transform.position);
            transform.localRotation = target;
        }

        if (MoveType == Trigger_MoveCameraType.Idle)
        {
            // Restarts the pivot's rotation tween with the event's idleDuration and zeroes the
            // pivot's local rotation before the camera is parented to it.
            TweenRotation _idleTween = TargetRotation.GetComponent<TweenRotation>();
            _idleTween.duration = idleDuration;
            _idleTween.ResetToBeginning();
            _idleTween.Play(true);
            TargetRotation.localEulerAngles = Vector3.zero;
            SetIdle();
        }
        else if (MoveType == Trigger_MoveCameraType.Fixed)
        {
            // Local Euler angles above 180 map to negatives so the rotation tween takes the short
            // way. For example, an x of 350 becomes -10, and a tween to 20 then turns 30 degrees
            // instead of 330.
            float rotX = transform.localEulerAngles.x;
            float rotY = transform.localEulerAngles.y;
            if (transform.localEulerAngles.x > 180)
            {
                rotX = transform.localEulerAngles.x - 360;
            }
            if (transform.localEulerAngles.y > 180)
            {
                rotY = transform.localEulerAngles.y - 360;
            }
            transform.localEulerAngles = new Vector3(rotX,rotY, transform.localEulerAngles.z);
            // In this mode lookAtPos holds local Euler angles rather than a look-at offset.
            tweenPos.from = transform.localPosition;
            objNew.transform.localPosition = targetPos;
            objNew.transform.localEulerAngles = lookAtPos;
            tweenPos.to = targetPos;
            tweenPos.duration = moveSpeed;
            tweenPos.ResetToBeginning();
            tweenPos.Play(true);
            tweenRota.from = new Vector3(rotX, rotY, transform.localEulerAngles.z);
            tweenRota.to = lookAtPos;
            tweenRota.duration = rotateSpeed;
            tweenRota.ResetToBeginning();
            tweenRota.Play(true);
            // Only the first Fixed event chains a follow-up. startTween goes from 4 to 5, and
            // OnNextTween runs two seconds later with entry 5; its own pass then finds 5 and
            // stops.
            if (startTween == 4)
            {
                startTween += 1;
                Invoke("OnNextTween", 2f);
            }
            Debug.Log(rotX+"  ------------------------ "+ rotY);
        }
    }

    private void SwtichGameState(object eventdata)
    {
        GameState type = (GameState)((int)eventdata);

        switch (type)
        {
            case GameState.GAME_RESET:
                {
                    break;
                }
            case GameState.GAME:
                {
                    break;
                }
            default:
                break;
        }
    }

    public void ResetCamera()
    {
    }

    private void SetIdle()
    {
        m_IdleRotateAngle = 0;
        // The pivot sits on the ball, and reparenting keeps the camera's world pose, so rotating
        // the pivot orbits the camera around the ball.
        TargetRotation.position = Ball.theBall.transform.position;
        transform.parent = TargetRotation;
    }

}
