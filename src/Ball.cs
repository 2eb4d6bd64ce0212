/*
 * Drives the player ball through one frame at a time. UpdateBall is called from outside each
 * frame: it moves the ball along its facing at GameController.ROLE_SPEED, runs the per-state
 * action held in m_update, raycasts down for the tile underneath, and places the flyBirdTrans
 * follower. Every state change goes through ChangeStateTo, which records lastState and picks the
 * m_update action (jump arc, point-to-point jump, drop, auto move or none). Init must run first:
 * it sets the static theBall, creates the follow transforms, and subscribes the turn, jump, state
 * and position handlers to EventDispatcher; ResetEvent removes the same handlers. A turn is
 * smoothed over several frames: BallRotation measures the gap to the handled tile's centre, and
 * later frames slide the ball by temp until that gap, kept in correct, reaches zero.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using SonicBloom.Koreo;
using UnityEngine;

public class Ball : MonoBehaviour
{
    /// <summary>
    /// Signature of the per-frame action stored in m_update; UpdateBall calls it after the movement
    /// step.
    /// </summary>
    public delegate void onUpdate();

    /// <summary>
    /// Turn correction phase. NoReached: the ball has not yet reached the turning tile's centre
    /// line along its old direction. IsExceed: it has passed that line. None: no correction is
    /// running.
    /// </summary>
    public enum MoveTrailState
    {
        NoReached,
        IsExceed,
        None
    }

    /// <summary>
    /// Set by Init; BallPosition and RefreshBallDir go through it.
    /// </summary>
    public static Ball theBall;
    /// <summary>
    /// Sibling object made in Init, moved onto the ball each moving frame and on Reset.
    /// </summary>
    public Transform followBallTransform;
    public int m_iBeginErrorHandle;
    public bool m_bFatureGuiding;

    public BaseTile CurrentTile;

    /// <summary>
    /// In Jumping, roleRadius plus tileRadius is added to a landing tile's y to get the ball's
    /// resting height, e.g. a tile at y 2 gives 2.9.
    /// </summary>
    public static float roleRadius = 0.4f;
    public static float tileRadius = 0.5f;

    /// <summary>
    /// Per-state action, assigned in ChangeStateTo and cleared by the death coroutine, EndAutoMove
    /// and Reset.
    /// </summary>
    private onUpdate m_update;
    /// <summary>
    /// Tile found under the ball by RaycastHitJumpTile while in JumpDown; cleared when entering
    /// Move, JumpUp, Land or DropDie.
    /// </summary>
    public BaseTile jumpLandingTile;

    /// <summary>
    /// Holds each object at most once; see EnterTile and ExitTile.
    /// </summary>
    private List<GameObject> enterTiles = new List<GameObject>();

    public BallState _currentState;
    /// <summary>
    /// roleMoveDir is the current heading and lastMoveDir the previous one; BallRotation compares
    /// the two to choose the correction axis.
    /// </summary>
    public TurnDirection roleMoveDir = TurnDirection.FRONT;
    public TurnDirection lastMoveDir = TurnDirection.FRONT;
    /// <summary>
    /// Sideways correction step. BallRotation gives it a unit direction, calculateTempOffset scales
    /// it to this frame's distance, and UpdateBall adds it to the position.
    /// </summary>
    public Vector3 temp = Vector3.zero;
    public MoveTrailState trailState = MoveTrailState.None;
    /// <summary>
    /// Centre of the handled tile, taken at the moment of the turn.
    /// </summary>
    private Vector3 correctPos = Vector3.zero;

    #region jump

    public enum JumpType
    {
        Normal,
        Super
    }

    /// <summary>
    /// Per-second speed along transform.forward while in SpeedJump.
    /// </summary>
    [Tooltip("弹射块加速度")] public float speed = 10f;
    private JumpType jumpType;
    private float JumpDownSpeed = 5f;
    /// <summary>
    /// The jump fields below are filled by BeginJump and read by Jumping.
    /// </summary>
    private float jumpBeginY;
    private Vector3 jumpBeginPos;
    private Vector3 jumpEndPos;
    private Vector3 jumpDir;
    private float jumpDistance;
    private float jumpHeightY;
    /// <summary>
    /// Owned by the ball: the object is destroyed when SetPathTransform replaces it or Reset runs.
    /// </summary>
    private Transform pathTransform;
    /// <summary>
    /// Fraction of the jump distance covered. Above 0.5 a rising jump becomes JumpDown; above 1 the
    /// landing snap in UpdateJump starts.
    /// </summary>
    public float m_jumpPercent;

    #endregion

    #region jump2P

    /// <summary>
    /// Two-segment jump: rise from m_beginPoint to m_intermediatePoint's height, then fall to
    /// m_endPoint.
    /// </summary>
    private Vector3 m_beginPoint;
    private Vector3 m_intermediatePoint;
    private Vector3 m_endPoint;
    private bool m_isFirstStraight;

    private float m_jumpY;
    private Vector3 m_forward;
    private TurnDirection m_endDirection;

    private enum JumpToPointState
    {
        Straight, //第一段是直线
        ParaCure, //第一段是平抛
        End
    }

    private enum JumpToPointProcessState
    {
        ToIntermediate,
        ToEnd
    }

    private JumpToPointState m_jumpToPointState = JumpToPointState.Straight;
    private bool m_isCameraFollowJump = false;


    /// <summary>
    /// -1 in both means the current segment's speed and acceleration have not been computed yet.
    /// UpdateJumpToPoint computes them on the next frame and puts the -1 back when a segment ends.
    /// </summary>
    private float m_fVelocity = -1;
    private float m_fAcceleratedSpeed = -1;

    private JumpToPointProcessState m_JumpProcess = JumpToPointProcessState.ToIntermediate; //0 to Intermediate ,1 to End

    #endregion

    /// <summary>
    /// Ball position at the moment a jump tile fired.
    /// </summary>
    private Vector3 m_beforeJumpPos;
    /// <summary>
    /// Set by UpdateJump once the ball passes the landing tile's centre. From then on UpdateBall
    /// adds no forward motion and Jumping lowers the ball straight down.
    /// </summary>
    public bool m_stopMoveFoward = false;

    /// <summary>
    /// Duplicates are ignored, so a tile counts once however many triggers report it.
    /// </summary>
    public void EnterTile(GameObject obj)
    {
        if (!enterTiles.Contains(obj))
        {
            enterTiles.Add(obj);
        }
    }

    /// <summary>
    /// Only removes objects already in the list, then logs the remaining count.
    /// </summary>
    public void ExitTile(GameObject obj)
    {
        if (enterTiles.Contains(obj))
        {
            enterTiles.Remove(obj);
            Debug.Log("===enter tiles==" + enterTiles.Count);
        }
    }

    /// <summary>
    /// Gives Vector3.zero while no ball has been initialised.
    /// </summary>
    public static Vector3 BallPosition
    {
        get
        {
            if (theBall)
            {
                return theBall.transform.position;
            }
            return Vector3.zero;
        }
    }

    public BallState CurrentState
    {
        get { return _currentState; }
        set { _currentState = value; }
    }

    public bool IfJumping
    {
        get { return CurrentState == BallState.JumpUp || CurrentState == BallState.JumpDown; }
    }

    public bool IfJumpingUp
    {
        get { return CurrentState == BallState.JumpUp; }
    }

    public bool IfJumpingDown
    {
        get { return CurrentState == BallState.JumpDown; }
    }

    /// <summary>
    /// Must run before UpdateBall, Reset or ResetEvent, which all use the objects and the animation
    /// controller set up here. A CharacterAnimationController must sit on the same GameObject.
    /// </summary>
    public void Init()
    {
        theBall = this;
        followBallTransform = new GameObject("fllowBall").transform;
        followBallTransform.parent = theBall.transform.parent;
        followBallTransform.position = theBall.transform.position;
        CameraFollowTransform = new GameObject("CameraFollowTransform").transform;
        CameraFollowTransform.parent = transform;
        // Each subscription here has a matching removal in ResetEvent; a handler added here and
        // not removed there would keep firing after reset.
        EventDispatcher.Instance.AddListenerTrigger(EventNameList.StartTransfer, PlayTransition);
        EventDispatcher.Instance.AddListenerTrigger(EventNameList.EndAutoMove, EndAutoMove);
        EventDispatcher.Instance.AddListenerTrigger(EventNameList.SwtichBallState, SwtichBallState);
        EventDispatcher.Instance.AddListenerTrigger(EventNameList.RefreshBallDir, RefreshBallDir);
        EventDispatcher.Instance.AddListenerTrigger(EventNameList.StartJump, RefreshBallJump);
        EventDispatcher.Instance.AddListenerTrigger(EventNameList.LongPressMove, RecoderPos);
        EventDispatcher.Instance.AddListenerTrigger(EventNameList.JumpPos, GetJumpUpPos);
        EventDispatcher.Instance.AddListenerTrigger(EventNameList.JumpDownPos, GetJumpDownPos);

        _characteranimationController = this.GetComponent<CharacterAnimationController>();
        _characteranimationController.Init();

        m_iBeginErrorHandle = 0;
    }

    void GetJumpDownPos(object data)
    {
        _jumpDownPos = (Vector3) data;
    }

    void GetJumpUpPos(object data)
    {
        _jumpUpPos = (Vector3) data;
    }

    /// <summary>
    /// The stored point is the target that UpdateBall moves the ball toward while in Collect.
    /// </summary>
    void RecoderPos(object data)
    {
        _pos = (Vector3) data;
    }

    /// <summary>
    /// The event data must be a Tile_NormalJump; the as-cast yields null for any other type and the
    /// next call then throws.
    /// </summary>
    void RefreshBallJump(object data)
    {
        Tile_NormalJump tile = data as Tile_NormalJump;
        tile.TriggerEffect();
        tile.BallJump(this);
        m_isCameraFollowJump = tile.data.m_isCameraFollowJump;
        m_beforeJumpPos = transform.position;
        // RaycastHitTile only sets HandleTile again on a tile change, so after this a turn made on
        // the same tile makes no centring correction.
        GameController.m_gameControl.HandleTile = null;
    }

    /// <summary>
    /// Ignored while an earlier turn correction is still running. A jump or auto move is ended
    /// through Land, which passes straight into Move, before the new direction is applied.
    /// </summary>
    void RefreshBallDir(object dir)
    {
        if (trailState != MoveTrailState.None)
        {
            return;
        }
        Tile_TurnDirection tile = dir as Tile_TurnDirection;
        tile.TriggerEffect();
        if ((CurrentState == BallState.JumpDown ||
             CurrentState == BallState.JumpUp ||
             CurrentState == BallState.AutoMove))
        {
            ChangeStateTo(BallState.Land);
        }

        RefreshRoleDirection(tile.m_turnDirection);
        tile.BallJump(theBall);
        GameController.m_gameControl.HandleTile = null;
    }

    /// <summary>
    /// Death states are final on this path: once in CrashDie, DropDie or Stumbledeath, switches
    /// requested through here are dropped.
    /// </summary>
    void SwtichBallState(object ballstate)
    {
        if (CurrentState != BallState.CrashDie && CurrentState != BallState.DropDie && CurrentState != BallState.Stumbledeath)
        {
            ChangeStateTo((BallState) ballstate);
        }
    }


    /// <summary>
    /// Child of the ball, made in Init.
    /// </summary>
    public Transform CameraFollowTransform;

    public void SetPathTransform(Transform path)
    {
        if (pathTransform != null)
        {
            Destroy(pathTransform.gameObject);
        }

        pathTransform = path;
    }

  
    /// <summary>
    /// Puts the ball back at GameController.ROLE_POS facing front, with no turn correction, jump
    /// stop or tile, and destroys any owned path object.
    /// </summary>
    public void Reset()
    {
        trailState = MoveTrailState.None;
        roleMoveDir = TurnDirection.FRONT;
        lastMoveDir = TurnDirection.FRONT;
        CurrentTile = null;
        m_update = null;
        transform.position = GameController.ROLE_POS;
        followBallTransform.position = transform.position;
        // NULL has no case in ChangeStateTo, so this only records the old state, and the next
        // lines overwrite that with NULL.
        ChangeStateTo(BallState.NULL);
        roleMoveDir = TurnDirection.FRONT;
        transform.position = GameController.ROLE_POS;
        transform.forward = Vector3.zero;
        correctPos = Vector3.zero;
        if (pathTransform != null)
        {
            Destroy(pathTransform.gameObject);
        }
        m_stopMoveFoward = false;
        lastState = BallState.NULL;
        temp = Vector3.zero;
        deathTime = 0;
        _quaternion = Quaternion.identity;


        _characteranimationController.Reset();
        m_iBeginErrorHandle = 0;
    }

    public void ResetEvent()
    {
        EventDispatcher.Instance.RemoveListenerTrigger(EventNameList.StartTransfer, PlayTransition);
        EventDispatcher.Instance.RemoveListenerTrigger(EventNameList.EndAutoMove, EndAutoMove);
        EventDispatcher.Instance.RemoveListenerTrigger(EventNameList.SwtichBallState, SwtichBallState);
        EventDispatcher.Instance.RemoveListenerTrigger(EventNameList.RefreshBallDir, RefreshBallDir);
        EventDispatcher.Instance.RemoveListenerTrigger(EventNameList.StartJump, RefreshBallJump);
        EventDispatcher.Instance.RemoveListenerTrigger(EventNameList.LongPressMove, RecoderPos);
        EventDispatcher.Instance.RemoveListenerTrigger(EventNameList.JumpPos, GetJumpUpPos);
        EventDispatcher.Instance.RemoveListenerTrigger(EventNameList.JumpDownPos, GetJumpDownPos);
        _characteranimationController.RemoveEvent();
    }

    /// <summary>
    /// m_update must be cleared here because the Move case does not touch it; without this,
    /// AutoMoveForward would keep running after the ball returns to Move.
    /// </summary>
    public void EndAutoMove(object obj)
    {
        m_update = null;
        ChangeStateTo(BallState.Move);
    }

    /// <summary>
    /// Gives the path to AutoMovePath; the AutoMove state then calls
    /// AutoMovePath.autoMovePath.AutoMoveForward each frame until EndAutoMove.
    /// </summary>
    public void PlayTransition(object bezierPathData)
    {
        BezierPathData path = bezierPathData as BezierPathData;
        AutoMovePath.autoMovePath.SetAutoPath(path, transform);
        ChangeStateTo(BallState.AutoMove);
    }

    /// <summary>
    /// Looks up game elements on the collider's parent, so every trigger the ball touches needs a
    /// parent. A tile takes precedence over an enemy; a trigger box is handled either way.
    /// </summary>
    void OnTriggerEnter(Collider collider)
    {
        BaseTile tempTile = collider.transform.parent.GetComponent<BaseTile>(); //如果 其 他元素有需求 可以判断类型
        BaseEnemy tempEnemy = collider.transform.parent.GetComponent<BaseEnemy>();
        BaseTriggerBox box = collider.transform.parent.GetComponent<BaseTriggerBox>();
        if (tempTile)
        {
            tempTile.TriggerEnter(this);
        }
        else if (tempEnemy)
        {
            tempEnemy.TriggerEnter(this);
            tempEnemy.TriggerEnter(collider);
        }
        if (box)
        {
            box.TriggerEnter(this);
            box.TriggerEnter(collider);
        }
        // The named death colliders go through SwtichBallState, so a ball that is already dead
        // does not die again.
        if (collider.name == "death")
        {
            SwtichBallState(BallState.CrashDie);
        }
        else if (collider.name == "stumbledeath")
        {
            SwtichBallState(BallState.Stumbledeath);
        }
    }

    void OnTriggerStay(Collider collider)
    {
        BaseTriggerBox box = collider.transform.parent.GetComponent<BaseTriggerBox>();
        if (box)
        {
            box.TriggerStay(collider);
        }
    }

    /// <summary>
    /// Only tiles and trigger boxes get exit calls; enemies do not.
    /// </summary>
    void OnTriggerExit(Collider collider)
    {
        BaseTile tempTile = collider.transform.parent.GetComponent<BaseTile>();
        if (tempTile)
        {
            tempTile.TriggerExit(this);
        }

        BaseTriggerBox box = collider.transform.parent.GetComponent<BaseTriggerBox>();
        if (box)
        {
            box.TriggerExit(this);
        }
    }

    /// <summary>
    /// Shifts the current heading into lastMoveDir before BallRotation reads both.
    /// </summary>
    public void RefreshRoleDirection(TurnDirection _turnDir)
    {
        lastMoveDir = roleMoveDir;
        roleMoveDir = _turnDir;
        BallRotation();
    }
    /// <summary>
    /// Goes back to lastState. Every ChangeStateTo overwrites lastState, so this is the state
    /// before the most recent change.
    /// </summary>
    public void GuideEnd()
    {
        ChangeStateTo(lastState);
    }

    /// <summary>
    /// CrashDie is dropped during JumpToPoint. For any accepted state, lastState is recorded before
    /// the switch picks the per-frame action and side effects.
    /// </summary>
    void ChangeStateTo(BallState state)
    {
        if (state == BallState.CrashDie && CurrentState == BallState.JumpToPoint)
        {
            return;
        }
        lastState = CurrentState;
        CurrentState = state;
        switch (state)
        {
            case BallState.Move:
                m_stopMoveFoward = false;
                EventDispatcher.Instance.InvokeTrigger(EventNameList.ChangeAnimation, "run");
                jumpLandingTile = null;
                break;
            // Unlike JumpUp, this keeps m_stopMoveFoward, which UpdateJump sets only while in
            // JumpDown.
            case BallState.JumpDown:
                m_update = UpdateJump;
                break;
            case BallState.JumpUp:
                m_stopMoveFoward = false;
                jumpLandingTile = null;
                m_update = UpdateJump;
                break;
            // Land is only passed through: the nested call switches to Move at once. So
            // CurrentState ends as Move and lastState as Land.
            case BallState.Land:
                m_stopMoveFoward = false;
                jumpLandingTile = null;
                m_update = null;
                ChangeStateTo(BallState.Move);
                UpdateMove();
                break;
            case BallState.AutoMove:
                m_update = AutoMovePath.autoMovePath.AutoMoveForward;
                break;
            case BallState.SpeedJump:
                m_update = null;
                break;
            // UpdateDrop runs once now and then every frame. The camera controller is switched off
            // and the music stopped, and the game ends after the coroutine's delay.
            case BallState.DropDie:
                m_stopMoveFoward = false;
                jumpLandingTile = null;
                EventDispatcher.Instance.InvokeTrigger(EventNameList.ChangeAnimation, "dropDie");
                StartCoroutine(waiteToEndGame());
                UpdateDrop();
                m_update = UpdateDrop;
                CameraManager.cameraManager.m_cameraController.enabled = false;

                MusicController.StopMusic();
                MusicController.PlayAudio("down");
                break;
            case BallState.TriggerJump:
                m_update = null;
                break;
            case BallState.TriggerJumpDown:
                m_update = null;
                break;
            // With m_update null and UpdateBall moving the ball only in Move, jump and point-jump
            // states, the ball stops where it crashed.
            case BallState.CrashDie:
            case BallState.Stumbledeath:
                m_update = null;
                if (state == BallState.CrashDie)
                {
                    EventDispatcher.Instance.InvokeTrigger(EventNameList.ChangeAnimation, "crashDie");
                }
                else if (state == BallState.Stumbledeath)
                {
                    EventDispatcher.Instance.InvokeTrigger(EventNameList.ChangeAnimation, "StumbleDie");
                }
                CameraManager.cameraManager.m_cameraController.enabled = false;
                StartCoroutine(waiteToEndGame());

                MusicController.StopMusic();
                MusicController.PlayAudio("down");
                CameraRole.isshakeCamera = true;
                break;
            case BallState.JumpToPoint:
                m_stopMoveFoward = false;
                m_update = UpdateJumpToPoint;
                break;
            // Nothing is set up here; UpdateBall returns early in Guide, so the ball freezes until
            // GuideEnd restores the earlier state.
            case BallState.Guide:
                break;
        }
    }

    /// <summary>
    /// Returns true only for CrashDie and DropDie; Stumbledeath gives false.
    /// </summary>
    public bool BallIsDeath()
    {
        if (CurrentState == BallState.CrashDie || CurrentState == BallState.DropDie)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// After 1.5 seconds it stops the per-frame action, closes the guide view if it is open, and
    /// switches the game to GAME_END.
    /// </summary>
    IEnumerator waiteToEndGame()
    {
        yield return new WaitForSeconds(1.5f);
        m_update = null;
        
        bool bIsOpenGuideView = Singleton<ViewModuleManager>.GetSingleton().IsOpened(ViewNames.GUIDE_VIEW);
        if (bIsOpenGuideView)
        {
            Singleton<ViewModuleManager>.GetSingleton().CloseView(ViewNames.GUIDE_VIEW);
        }

        EventDispatcher.Instance.InvokeTrigger(EventNameList.SwtichGameState, GameState.GAME_END);
    }

    /// <summary>
    /// Jumping moves the ball along the arc and returns the covered fraction. The first frame past
    /// 0.5 while rising switches to JumpDown; the "oneJump" animation trigger is sent on every
    /// rising frame.
    /// </summary>
    void UpdateJump()
    {
        m_jumpPercent = Jumping();
        bool jumpToDown = m_jumpPercent <= 0.5f;
        if (CurrentState == BallState.JumpUp)
        {
            EventDispatcher.Instance.InvokeTrigger(EventNameList.ChangeAnimation, "oneJump");
            if (!jumpToDown)
            {
                ChangeStateTo(BallState.JumpDown);
            }
        }
        // Exactly 1 passes this test but not the inner one, so the snap needs the fraction to go
        // strictly past 1 with a landing tile known.
        if (m_jumpPercent >= 1f)
        {
            if (CurrentState == BallState.JumpDown && m_jumpPercent > 1 && jumpLandingTile != null)
            {
                // Once the ball passes the landing tile's centre along its heading, that
                // coordinate is snapped to the centre and forward motion stops. Example: heading
                // FRONT, tile z 10, ball z 10.2, so z becomes 10.
                if (roleMoveDir == TurnDirection.LEFT)
                {
                    if (transform.position.x <= jumpLandingTile.transform.position.x)
                    {
                        transform.position = new Vector3(jumpLandingTile.transform.position.x, transform.position.y,
                            transform.position.z);
                        m_stopMoveFoward = true;
                    }
                }
                if (roleMoveDir == TurnDirection.RIGHT)
                {
                    if (transform.position.x >= jumpLandingTile.transform.position.x)
                    {
                        transform.position = new Vector3(jumpLandingTile.transform.position.x, transform.position.y,
                            transform.position.z);
                        m_stopMoveFoward = true;
                    }
                }
                if (roleMoveDir == TurnDirection.FRONT)
                {
                    if (transform.position.z >= jumpLandingTile.transform.position.z)
                    {
                        transform.position = new Vector3(transform.position.x, transform.position.y,
                            jumpLandingTile.transform.position.z);
                        m_stopMoveFoward = true;
                    }
                }
                if (roleMoveDir == TurnDirection.BACK)
                {
                    if (transform.position.z <= jumpLandingTile.transform.position.z)
                    {
                        transform.position = new Vector3(transform.position.x, transform.position.y,
                            jumpLandingTile.transform.position.z);
                        m_stopMoveFoward = true;
                    }
                }
            }
        }
    }

    void UpdateMove()
    {
    }

    #region JumpToPoint

    /// <summary>
    /// When the first segment is not straight, the facing is flattened to the horizontal and the
    /// jump fields are filled by BeginJump. The -1 pair makes the next update compute the rising
    /// segment.
    /// </summary>
    public void JumpToPoint(Vector3 beginPoint, Vector3 intermediatePoint, Vector3 endPoint, bool _isFirstStraight,
        float _jumpY, Vector3 _forward, TurnDirection _endDirection)
    {
        m_beginPoint = beginPoint;
        m_intermediatePoint = intermediatePoint;
        m_endPoint = endPoint;
        m_isFirstStraight = _isFirstStraight;
        m_jumpY = _jumpY;
        m_forward = _forward;

        m_fVelocity = -1;
        m_fAcceleratedSpeed = -1;
        m_JumpProcess = JumpToPointProcessState.ToIntermediate;
        if (_isFirstStraight)
        {
            m_jumpToPointState = JumpToPointState.Straight;
        }
        else
        {
            m_jumpToPointState = JumpToPointState.ParaCure;
            transform.forward = new Vector3(m_forward.x, 0, m_forward.z);
            BeginJump(m_beginPoint, m_intermediatePoint, transform.forward, m_jumpY, JumpType.Normal);
        } 

        ChangeStateTo(BallState.JumpToPoint);
    }

    /// <summary>
    /// Moves the ball only vertically; horizontal motion comes from UpdateBall, which treats
    /// JumpToPoint as a moving state. The rising segment lasts until the velocity reaches 0; the
    /// falling segment then subtracts a growing velocity until the ball is at or below
    /// m_endPoint.y.
    /// </summary>
    void UpdateJumpToPoint()
    {    
        if (m_fVelocity < 0 && m_fAcceleratedSpeed < 0)
        {
            if (m_JumpProcess == JumpToPointProcessState.ToIntermediate)
            {
                CalculateAcceleratedSpeedAndSpeed(m_beginPoint, m_intermediatePoint);
                EventDispatcher.Instance.InvokeTrigger(EventNameList.ChangeAnimation, "oneJump");
            }
            else
            {
                CalculateAcceleratedSpeedAndSpeed(m_intermediatePoint, m_endPoint);
                EventDispatcher.Instance.InvokeTrigger(EventNameList.ChangeAnimation, "Drop");
            }
        }
        m_fVelocity -= m_fAcceleratedSpeed*Time.deltaTime;
        if (m_JumpProcess == JumpToPointProcessState.ToIntermediate)
        {
            transform.position += new Vector3(0, m_fVelocity*Time.deltaTime, 0);
        }
        else
        {
            transform.position -= new Vector3(0, m_fVelocity*Time.deltaTime, 0);
        }
        // A point at or below the start has no rise: the ball goes straight to the downward part.
        if (m_fVelocity <= 0 || (m_JumpProcess == JumpToPointProcessState.ToIntermediate && m_fAcceleratedSpeed <= 0))
        {
            m_JumpProcess = JumpToPointProcessState.ToEnd;
            m_fAcceleratedSpeed = m_fVelocity = -1;
        }
        if (m_JumpProcess == JumpToPointProcessState.ToEnd)
        {
            // Snapping to m_endPoint fixes any overshoot from the last frame before Land hands
            // over to Move.
            if (transform.position.y <= m_endPoint.y)
            {
                transform.position = m_endPoint;
                ChangeStateTo(BallState.Land);
            }
        }

    }

    /// <summary>
    /// Picks a constant deceleration so the velocity reaches zero after covering the height
    /// difference in the time it takes to run the horizontal gap. Example: a rise of 2 over a gap
    /// of 4 with ROLE_SPEED 8 gives time 0.5, acceleration 16 and velocity 8; the peak height is
    /// v²/2a = 64/32 = 2.
    /// </summary>
    void CalculateAcceleratedSpeedAndSpeed(Vector3 beginPoint, Vector3 endPoint)
    {
        float heighty = endPoint.y - beginPoint.y;
        // The horizontal gap is the change in x plus z. This equals the travelled distance only
        // when the two points differ along one axis.
        float time = (Math.Abs((endPoint.x + endPoint.z) - (beginPoint.x + beginPoint.z)))/GameController.ROLE_SPEED;
        m_fAcceleratedSpeed = (2*heighty)/(time*time);
        // A target at or below the start makes a non-positive, so the velocity is set to 0. On
        // the way up the ball then switches straight to the downward part; on the way down the
        // negative acceleration makes the fall.
        if (m_fAcceleratedSpeed > 0)
        {
            m_fVelocity = m_fAcceleratedSpeed*time;
        }
        else
        {
            m_fVelocity = 0;
        }
    }

    #endregion

    //落地死亡
    public void UpdateDrop()
    {
        Vector3 newPos = transform.position;
        newPos += 1f*Time.deltaTime*transform.forward;
        newPos -= 3f*Time.deltaTime*transform.up;

        transform.position = newPos;
        CameraManager.cameraManager.CameraSlow();
    }

    /// <summary>
    /// Does the same switch to Move that the Land case does.
    /// </summary>
    void UpdateLand()
    {
        ChangeStateTo(BallState.Move);
        UpdateMove();
    }

    public void UpdateRoleForward(Vector3 forward)
    {
        transform.forward = forward;
    }


    /// <summary>
    /// Space toggles pause: on resume the state before pausing comes back and the current level's
    /// music is played again from the level table.
    /// </summary>
    public void UpdateBall()
    {
        if (Input.GetKeyDown(KeyCode.Space))
        {
            // 暂停或恢复
            if (CurrentState == BallState.Pause)
            {
                ChangeStateTo(lastState);
                LocalModels.Bean.LevelConfig_Levels_levelTable data = SelectLevelManager.GetSelectLevelDataModule.GetLevelTableById(SelectLevelManager.GetSelectLevelDataModule.CurLevelId);
                MusicController.PlayMusic(data.levelMusic);
            }
            else
            {
                lastState = CurrentState;
                ChangeStateTo(BallState.Pause);
                MusicController.PauseMusic();
            }
        }
        if (Input.GetKeyDown(KeyCode.J))
        {
            Debug.Log(RevertMap.AllElementList.Count);
        }
        // Pause and Guide skip movement, the per-state action, raycasts and the bird update
        // altogether.
        if (CurrentState == BallState.Pause 
            || CurrentState == BallState.Guide)
        {
            return;
        }
        if (CurrentState == BallState.Move
            || CurrentState == BallState.JumpUp
            || CurrentState == BallState.JumpDown
            || CurrentState == BallState.JumpToPoint)
        {
            Vector3 pos = transform.position;
            // During a turn correction, IsExceed means the ball has already been turned, so it
            // runs forward in the new direction while temp pulls it back along the old axis.
            // NoReached keeps the old facing and moves only by temp until the centre line is
            // reached. m_stopMoveFoward is not checked here.
            if (trailState == MoveTrailState.IsExceed||(trailState==MoveTrailState.NoReached))
            {
                calculateTempOffset();
                if (trailState == MoveTrailState.IsExceed)
                {
                    pos += transform.forward * GameController.ROLE_SPEED * Time.deltaTime + temp;
                }
                if (trailState == MoveTrailState.NoReached)
                {
                    pos +=temp;
                }
                UpdateExceedTurnDir();
            }
            else if (!m_stopMoveFoward)
            {
                pos += transform.forward * GameController.ROLE_SPEED * Time.deltaTime;
            }
            transform.position = pos;
            followBallTransform.position = transform.position;
        }
        else if (CurrentState == BallState.Collect)
        {
            // A long press carries the ball to the path node that LongPressMove recorded.
            transform.position = Vector3.MoveTowards(transform.position, _pos, GameController.ROLE_SPEED * Time.deltaTime);
        }
        else if (CurrentState == BallState.SpeedJump)
        {
            // The jump block launches the ball along the facing it gave, at the block's speed.
            transform.position += transform.forward * speed * Time.deltaTime;
        }

        // Runs after the movement step, so jump code sees this frame's horizontal position.
        if (m_update != null)
        {
            m_update();
        }

        // The ground probe runs every frame; the longer landing probe runs only while falling.
        RaycastHitTile();
        if (CurrentState == BallState.JumpDown)
        {
            RaycastHitJumpTile();
        }

        // While not flying, the bird copies the ball's rotation and sits 1.6 below it. With
        // bIsFlyToBall set, it homes in at 20 units per second until within 0.3.
        if (!GameController.m_gameControl.isFly)
        {
            flyBirdTrans.rotation = transform.rotation;
            if (bIsFlyToBall)
            {
                Vector3 dir = transform.position - flyBirdTrans.position;
                flyBirdTrans.position += 20*Time.deltaTime*dir.normalized;
                flyBirdTrans.transform.position =
                    new Vector3(flyBirdTrans.position.x, transform.position.y - 1.6f, flyBirdTrans.position.z);
                float distance = Vector3.Distance(transform.position, flyBirdTrans.position);
                if (distance < 0.3f)
                {
                    bIsFlyToBall = false;
                }
            }
            else
            {
                flyBirdTrans.position = new Vector3(transform.position.x, transform.position.y - 1.6f,
                    transform.position.z);
            }
        }
    }

    /// <summary>
    /// Counts frames in a row in Move with no ground under the ball; zeroed on any ground hit.
    /// </summary>
    int deathTime = 0;

    /// <summary>
    /// Casts 0.7 down against layer 9. A new tile gets TriggerEnter once and becomes CurrentTile
    /// and HandleTile. With no ground, and no auto move running, a ball in Move that also finds
    /// nothing 0.2 to either side along x drops to its death on the eighth such frame in a row.
    /// </summary>
    void RaycastHitTile()
    {
        Ray ray = new Ray(transform.position, new Vector3(0, -1, 0));
        RaycastHit hit;
        int mask = (1 << 9);
        if (Physics.Raycast(ray, out hit, 0.7f, mask))
        {
            BaseTile tile = hit.transform.parent.GetComponent<BaseTile>();
            if (tile && CurrentTile != tile)
            {
                tile.TriggerEnter(this);
                CurrentTile = tile;
                GameController.m_gameControl.HandleTile = CurrentTile;
            }
            deathTime = 0;
        }
        else
        {
            if (GameLauncher._gameLancher && GameLauncher._gameLancher.isAutoMove)
            {
                return;
            }
            CurrentTile = null;
            GameController.m_gameControl.HandleTile = null;
            if (CurrentState == BallState.Move &&
                !RayOtherDir(new Vector3(1, 0, 0), 0.2f)
                && !RayOtherDir(new Vector3(-1, 0, 0), 0.2f)
                )
            {
                deathTime++;
                if (deathTime > 7)
                {
                    ChangeStateTo(BallState.DropDie);
                    deathTime = 0;
                }
            }
        }
    }

    /// <summary>
    /// True when layer 9 lies within _size along _dir from the ball's centre.
    /// </summary>
    bool RayOtherDir(Vector3 _dir, float _size)
    {
        Ray ray = new Ray(transform.position, _dir);
        RaycastHit hit;
        int mask = (1 << 9);
        if (Physics.Raycast(ray, out hit, _size, mask))
        {
            return true;
        }
        return false;
    }


    /// <summary>
    /// Casts 3 units down. A miss keeps the previous landing tile, and the result is null if the
    /// hit's parent has no BaseTile.
    /// </summary>
    void RaycastHitJumpTile()
    {
        Ray ray = new Ray(transform.position, new Vector3(0, -1, 0));
        RaycastHit hit;
        int mask = (1 << 9);
        if (Physics.Raycast(ray, out hit, 3f, mask))
        {
            BaseTile tile = hit.transform.parent.GetComponent<BaseTile>();
            jumpLandingTile = tile;
        }
    }

    /// <summary>
    /// Target rotation for the current heading, applied at once or when the turn correction
    /// finishes.
    /// </summary>
    private Quaternion _quaternion;
    CharacterAnimationController _characteranimationController;
    public Transform flyBirdTrans;
    public bool bIsFlyToBall;

    /// <summary>
    /// Picks the rotation for roleMoveDir. With a handled tile, it measures the gap between the
    /// ball and the tile centre across the new heading, and the old heading decides whether the
    /// ball is short of or past that line. Example: heading FRONT, turning RIGHT, centre z 5: at z
    /// 4.7 the state is NoReached with temp +z and the ball keeps its facing; at z 5.2 it is
    /// IsExceed with temp -z and the ball turns now.
    /// </summary>
    void BallRotation()
    {
        _quaternion = Quaternion.Euler(new Vector3(0, 0, 0));
        switch (roleMoveDir)
        {
            case TurnDirection.FRONT:
                _quaternion = Quaternion.Euler(new Vector3(0, 0, 0));
                break;
            case TurnDirection.BACK:
                _quaternion = Quaternion.Euler(new Vector3(0, 180f, 0));
                break;
            case TurnDirection.LEFT:
                _quaternion = Quaternion.Euler(new Vector3(0, -90f, 0));
                break;
            case TurnDirection.RIGHT:
                _quaternion = Quaternion.Euler(new Vector3(0, 90f, 0));
                break;
            case TurnDirection.UP:
                _quaternion = Quaternion.Euler(new Vector3(-90f, 0, 0));
                break;
            case TurnDirection.DOWN:
                _quaternion = Quaternion.Euler(new Vector3(90f, 0, 0));
                break;
        }
            // With no handled tile only _quaternion changes; the facing stays as it was.
            if (GameController.m_gameControl.HandleTile != null)
        {
            correctPos = GameController.m_gameControl.HandleTile.transform.position;
            switch (roleMoveDir)
            {
                case TurnDirection.RIGHT:
                case TurnDirection.LEFT:
                    correct = Mathf.Abs(correctPos.z - transform.position.z);
                    // Only a turn from a perpendicular heading sets trailState and temp; otherwise
                    // they keep their old values.
                    if (lastMoveDir == TurnDirection.FRONT)
                    {
                        if (transform.position.z < correctPos.z)
                        {
                            trailState = MoveTrailState.NoReached;
                            temp = new Vector3(0, 0, 1);
                        }
                        else
                        {
                            trailState = MoveTrailState.IsExceed;
                            temp = new Vector3(0, 0, -1);
                        }
                    }
                    if (lastMoveDir == TurnDirection.BACK)
                    {
                        if (transform.position.z < correctPos.z)
                        {
                            trailState = MoveTrailState.IsExceed;
                            temp = new Vector3(0, 0, 1);
                        }
                        else
                        {
                            trailState = MoveTrailState.NoReached;
                            temp = new Vector3(0, 0, -1);
                        }
                    }
                    break;
                case TurnDirection.FRONT:
                case TurnDirection.BACK:
                    correct = Mathf.Abs(correctPos.x - transform.position.x);
                    if (lastMoveDir == TurnDirection.LEFT)
                    {
                        if (transform.position.x < correctPos.x)
                        {
                            trailState = MoveTrailState.IsExceed;
                            temp = new Vector3(1, 0, 0);
                        }
                        else
                        {
                            trailState = MoveTrailState.NoReached;
                            temp = new Vector3(-1, 0, 0);
                        }
                    }
                    if (lastMoveDir == TurnDirection.RIGHT)
                    {
                        if (transform.position.x < correctPos.x)
                        {
                            trailState = MoveTrailState.NoReached;
                            temp = new Vector3(1, 0, 0);
                        }
                        else
                        {
                            trailState = MoveTrailState.IsExceed;
                            temp = new Vector3(-1, 0, 0);
                        }
                    }
                    break;
            }
            // A gap of exactly zero needs no correction, so the ball turns at once and all
            // correction state is cleared.
            if (correct == 0 )
            {
                transform.rotation = _quaternion;
                temp = Vector3.zero;
                correct = 0;
                trailState = MoveTrailState.None;
            }
            else if (trailState == MoveTrailState.IsExceed)
            {
                transform.rotation = _quaternion;
            }
        }
    }

    /// <summary>
    /// Caps the step at the remaining gap so the last frame lands exactly on the centre line.
    /// Example: ROLE_SPEED 8 and a 0.02 s frame give a 0.16 step, so a 0.3 gap takes 0.16 and then
    /// 0.14.
    /// </summary>
    void calculateTempOffset()
    {
        if (correct <= GameController.ROLE_SPEED*Time.deltaTime)
        {
            temp = temp.normalized*correct;
        }
        else
        {
            temp = temp.normalized*GameController.ROLE_SPEED*Time.deltaTime;
        }
    }

    /// <summary>
    /// Takes this frame's step off the remaining gap; at zero it applies the target rotation and
    /// clears the correction.
    /// </summary>
    void UpdateExceedTurnDir()
    {
        float offset = Vector3.Distance(Vector3.zero, temp);
        correct = correct - offset;
        if (correct <= 0)
        {
            offset = correct = 0;
            transform.rotation = _quaternion;
            if (trailState == MoveTrailState.NoReached)
            {
                transform.rotation = _quaternion;
            }
            trailState = MoveTrailState.None;
            correctPos = Vector3.zero;
            temp = Vector3.zero;
        }
    }

    /// <summary>
    /// Ignored while a jump is already running, so a second jump tile cannot restart the arc
    /// mid-air.
    /// </summary>
    public void CallBeginJump(Vector3 beginPos, Vector3 endPos, Vector3 normalDir, float heightY, JumpType jType)
    {
        if (!IfJumping)
        {
            BeginJump(beginPos, endPos, normalDir, heightY, jType);
            ChangeStateTo(BallState.JumpUp);
        }
    }

    /// <summary>
    /// Sets the resting height, then goes through Land into Move.
    /// </summary>
    public void CallEndJump(float tileY)
    {
        if (IfJumpingDown || IfJumpingUp)
        {
            ResetPosY(tileY);
            if (CurrentState == BallState.JumpDown || CurrentState == BallState.JumpUp)
            {
                ChangeStateTo(BallState.Land);
            }
        }
    }

    /// <summary>
    /// The arc's base height is the ball's current y, not beginPos.y; distance is measured between
    /// the two given points.
    /// </summary>
    private void BeginJump(Vector3 beginPos, Vector3 endPos, Vector3 normalDir, float heightY, JumpType jType)
    {
        jumpBeginY = transform.position.y;
        jumpBeginPos = beginPos;
        jumpEndPos = endPos;
        jumpDir = normalDir;
        jumpHeightY = heightY;
        jumpDistance = (beginPos - endPos).magnitude;
        jumpType = jType;
    }

    private Vector3 _pos;
    private float correct;
    private Vector3 _jumpUpPos;
    private Vector3 _jumpDownPos;

    /// <summary>
    /// The covered distance is the ball's travel from jumpBeginPos projected onto jumpDir, so
    /// percent is 0 at the start and 1 at jumpEndPos's distance. The result is not clamped and
    /// keeps growing past the end.
    /// </summary>
    private float Jumping()
    {
        float dis = -Vector3.Dot(jumpBeginPos - BallPosition, jumpDir); //移动转换为正数
        float percent = dis/jumpDistance;
        // After the landing snap the ball drops vertically at ROLE_SPEED until it reaches the
        // landing tile's m_resetY, then the jump ends there.
        if (m_stopMoveFoward)
        {
            if (transform.position.y > jumpLandingTile.m_resetY)
            {
                SetPositionY(transform.position.y - Time.deltaTime*GameController.ROLE_SPEED);
            }
            else
            {
                CallEndJump(jumpLandingTile.m_resetY);
            }
        }
        else if (dis >= 0)
        {
            // The height above the base is h − 4h/D²·(dis − D/2)², which is 0 at both ends and h
            // at mid-distance. Example: D 4, h 2, dis 1 gives 2 − 0.5·1 = 1.5.
            float value = Mathf.Pow(jumpDistance, 2);
            // Keeps the division finite when the begin and end points coincide.
            if (value == 0)
            {
                value = 0.0001f;
            }
            float pingyi = jumpHeightY - ((4*jumpHeightY)/value)*
                           Mathf.Pow((dis - jumpDistance/2), 2);

            // Within 1 unit above a known landing tile, the jump ends at once at the tile's top,
            // rising or falling.
            if (jumpLandingTile != null)
            {
                if (transform.position.y <= jumpLandingTile.transform.position.y + 1f)
                {
                    CallEndJump(jumpLandingTile.transform.position.y + roleRadius + tileRadius);
                }
                else
                {
                    SetPositionY(jumpBeginY + pingyi);
                }
            }
            else
            {
                SetPositionY(jumpBeginY + pingyi);
            }
        }
        return percent;
    }

    private void SetPositionY(float posY)
    {
        Vector3 pos = transform.position;
        pos.y = posY;
        SetPosition(pos);
    }

    private void SetPosition(Vector3 pos)
    {
        transform.position = pos;
    }

    /// <summary>
    /// A tileY of exactly 1000 leaves the height unchanged.
    /// </summary>
    public void ResetPosY(float tileY)
    {
        if (tileY != 1000f)
        {
            SetPositionY(tileY);
        }
    }

    private BallState lastState;

    /// <summary>
    /// Applies only to a ball in Move on a NormalTile while no auto move runs;
    /// GameLauncher._gameLancher must exist. With no collected items the ball dies by stumbling;
    /// otherwise SetCollect(-1) is called, the stumble animation and sound play, and a drop effect
    /// spawns on the ball.
    /// </summary>
    public void handleErrorTile()
    {
        if (!GameLauncher._gameLancher.isAutoMove &&
            CurrentState == BallState.Move
            && CurrentTile
            && CurrentTile is NormalTile)
        {
            bool bIsDeath = false;
            SelectLevelDataModule module =
                Singleton<DataModuleManager>.GetSingleton().GetDataModule<SelectLevelDataModule>(
                    DataNames.SelectLevelDataModule);
            int iCollect = module.GetLevelDataByCurId().GetCollect();
            if (iCollect <= 0)
            {
                bIsDeath = true;
                ChangeStateTo(BallState.Stumbledeath);
            }
            else
            {
                module.GetLevelDataByCurId().SetCollect(-1);
                MusicController.PlayAudio("error");
                EventDispatcher.Instance.InvokeTrigger(EventNameList.ChangeAnimation, "Stumble");
                // Cancelling first means a repeated error restarts the 0.3 s timer instead of
                // stacking a second return to the run animation.
                CancelInvoke("changeTorunAni");
                Invoke("changeTorunAni", 0.3f);
                PoolManager.instance.effectPool.DoSpawn("Effect_DiamondDrop", new Vector3(0.0f, 0.0f, 0.0f),
                    Quaternion.Euler(new Vector3(0.0f, 0.0f, 0.0f)), this.transform);
            }

            CurrentTile.TriggerErrorEffect(bIsDeath);
        }
    }

    /// <summary>
    /// Goes back to the run animation only if the ball is still in Move, so a jump or death in the
    /// meantime keeps its own animation.
    /// </summary>
    void changeTorunAni()
    {
        CancelInvoke("changeTorunAni");
        if (CurrentState != BallState.Move)
        {
            return;
        }
        EventDispatcher.Instance.InvokeTrigger(EventNameList.ChangeAnimation, "run");
    }
}
