/*
 * Drives the scene camera through a CameraController. Init ties the controller to the ball as its
 * anchor, registers event listeners and activates the first motor. Event handlers then switch
 * between the fixed, follow and path motors by name through SwitchFollowType. A global
 * new-camera-mode flag from GameLauncher changes the outcome throughout: it maps every follow type
 * to the same fixed motor with zero distance and offset, skips path following, and hands shake and
 * scripted moves to a CameraRole child. CameraUpdate, CameraSlow and GameEndCameraSlow are public
 * methods that nudge this transform or the camera parent directly.
 */
using UnityEngine;
using com.ootii.Cameras;
using UnityEngine.UI;

//相机的Manager

public class CameraManager : MonoBehaviour
{
    /// <summary>
    /// Static handle assigned in Init, so it stays null until Init has run on an instance.
    /// </summary>
    private static CameraManager m_cameraManager;
    public static CameraManager cameraManager { get { return m_cameraManager; } set { m_cameraManager = value; } }
    /// <summary>
    /// Last follow type passed to SwitchFollowType, recorded even when no motor matches it.
    /// </summary>
    public CameraFollowType m_cameraFollowType;
    public CameraController m_cameraController;
    public Transform m_cameraParent;
    public CameraRole cameraShake;

    /// <summary>
    /// Motor names looked up on the controller. SwitchFollowType rewrites all three on every call,
    /// and these initial values match what it sets outside new-camera mode.
    /// </summary>
    private string m_posMotorName = "3rd Person Fixed";
    private string m_followMotorName = "3rd Person Follow";
    private string m_pathMotorName = "RotationByPath";
    private float alltime;
    private Vector3 startPos = Vector3.zero;
    private Vector3 endPos = Vector3.zero;
    private Vector3 lastBallPos = Vector3.zero;
    /// <summary>
    /// Durations, in seconds, for CameraSlow and GameEndCameraSlow. Init and Reset copy them into
    /// the matching timers.
    /// </summary>
    private float slowTime = 2.0f;
    private float gameEndSlowTime = 2.0f;
    /// <summary>
    /// Set by the controller's MotorActivated callback (activeMotor) to the most recently activated
    /// motor.
    /// </summary>
    private CameraMotor lastMotor = null;
    private int isfinish = 0;
    private float slowTimer = 0;
    private float gameEndSlowTimer = 0;


    public Text m_ScoreText;

    public void CameraUpdate()
    {
        // Runs only while isfinish is 1. After one second of accumulated smoothDeltaTime it drops
        // back to 0 and hands control back to the CameraController.
        if (isfinish == 1)
        {
            alltime += Time.smoothDeltaTime;


            // Carries the parent along by the ball's displacement since the previous call, so the
            // camera keeps its offset while it also drifts.
            Vector3 ballDis = Ball.BallPosition - lastBallPos;
            lastBallPos = Ball.BallPosition;

            // Lerp minus startPos equals (endPos - startPos) * smoothDeltaTime. For example,
            // startPos (0,0,0), endPos (10,0,0) and 0.016 s give a step of 0.16 per frame, which
            // covers roughly the whole span within the one-second window.
            Vector3 dertPos = Vector3.Lerp(startPos, endPos, Time.smoothDeltaTime) - startPos;
      
            m_cameraParent.transform.position += ballDis + dertPos;
            // Rotation eases toward the ball's by a smoothDeltaTime fraction each call rather than
            // snapping.
            m_cameraParent.transform.rotation = Quaternion.Lerp(m_cameraParent.transform.rotation, Ball.theBall.transform.rotation, Time.smoothDeltaTime);

            if (alltime >= 1.0f)
            {
                isfinish = 0;
                m_cameraController.enabled = true;
                alltime = 0;
            }
        }
    }

    public void Pause()
    {
        m_cameraController.enabled = false;
    }

    public void Continue()
    {
        m_cameraController.enabled = true;
    }

    public void GameEndCameraSlow()
    {
        float p;
        bool isEnd = FloatAnim.AnimElapsed(ref gameEndSlowTimer, gameEndSlowTime, out p, true);//gameEndSlowTime = 2s
        if (!isEnd)
        {
            // p scales the step to 0.13 * p world units along this transform's forward. Zeroing y
            // keeps the push horizontal, and nothing moves once AnimElapsed reports the end.
            float angle = 0.13f * p;
            Vector3 dirPos = transform.forward * angle;
            dirPos.y = 0f;
            transform.position += dirPos;

        }
    }

    public void CameraSlow()
    {
        float p;
        bool isEnd = FloatAnim.AnimElapsed(ref slowTimer, slowTime, out p, true);
        if (isEnd)
        {

        }
        else
        {
            // While the timer runs, each call backs away along the ball's reversed forward by 0.07
            // * p and rises a constant 0.07.
            float angle = 0.07f * p;
            Vector3 dirPos =Ball.theBall.transform.forward * -1.0f * angle;
            dirPos += new Vector3(0, 0.07f, 0);
            transform.position += dirPos;
        }

    }

    public void Init()
    {
        // Order matters here. The static handle is set first, and the controller is found among
        // the children before its callback, anchor and offset are set. Ball.theBall must already
        // exist because the anchor reads its transform.
        cameraManager = this;
        m_cameraParent.position = Vector3.zero;
        m_cameraController = GetComponentInChildren<CameraController>();
        m_cameraController.MotorActivated = new CameraMotorEvent(activeMotor);
        m_cameraController.Anchor = Ball.theBall.transform;
        // Old mode offsets the anchor by GameController.CAMERA_POS; new mode leaves the offset at
        // zero.
        if (!GameLauncher._gameLancher.isNewCamerMode)
        {
            m_cameraController.AnchorOffset = GameController.CAMERA_POS;
        }
        else
        {
            m_cameraController.AnchorOffset = Vector3.zero;
        }
        // Clears to the solid GameController.CAMERA_COLOR instead of a skybox.
        m_cameraController.Camera.clearFlags = CameraClearFlags.Color;
        m_cameraController.Camera.backgroundColor = GameController.CAMERA_COLOR;
        // Timers start at their full durations; CameraSlow and GameEndCameraSlow read them through
        // FloatAnim.AnimElapsed.
        gameEndSlowTimer = gameEndSlowTime;
        slowTimer = slowTime;
        // RemoveEvent must remove these four listeners using the same handlers; Init does not
        // guard against a second registration.
        EventDispatcher.Instance.AddListenerTrigger(EventNameList.ChangeCameraFollowType, ChangeCameraFollowType);
        EventDispatcher.Instance.AddListenerTrigger(EventNameList.CameraPathFollow, CameraPathFollow);
        EventDispatcher.Instance.AddListenerTrigger(EventNameList.Refresh_LevelProcess, Refresh_LevelProcessText);
        EventDispatcher.Instance.AddListenerTrigger(EventNameList.ResetScoreNull, ResetScoreNull);

        SwitchFollowType(CameraFollowType.Camera_PosRotFollow);
        m_ScoreText.text = string.Empty;
        // cameraShake is assigned only in new-camera mode, which is why Reset guards its
        // ResetCamera call with the same flag.
        if (GameLauncher._gameLancher.isNewCamerMode)
        {
            cameraShake = transform.FindChild("CameraParent/Main Camera").GetComponent<CameraRole>();
            cameraShake.Init();
        }
       
    }

    private void Refresh_LevelProcessText(object obj)
    {
      
        
    }

    private void ResetScoreNull(object obj)
    {
        m_ScoreText.text = string.Empty;
    }

    public void RemoveEvent()
    {
        EventDispatcher.Instance.RemoveListenerTrigger(EventNameList.ChangeCameraFollowType, ChangeCameraFollowType);
        EventDispatcher.Instance.RemoveListenerTrigger(EventNameList.CameraPathFollow, CameraPathFollow);
        EventDispatcher.Instance.RemoveListenerTrigger(EventNameList.Refresh_LevelProcess, Refresh_LevelProcessText);
        EventDispatcher.Instance.RemoveListenerTrigger(EventNameList.ResetScoreNull, ResetScoreNull);
    }

    private void activeMotor(CameraMotor _motor)
    {
        lastMotor =_motor;
    }

    public CameraMotorEvent MotorActivated()
    {
        return null;
    }

    /// <summary>
    /// Returns to the state Init leaves without touching event registration. It restores the
    /// PosRotFollow motor and the mode-dependent anchor offset, puts this transform and the camera
    /// parent back at the origin with identity rotation, enables the controller, refills the timers
    /// and clears the score text.
    /// </summary>
    public void Reset()
    {
        SwitchFollowType(CameraFollowType.Camera_PosRotFollow);
        if (!GameLauncher._gameLancher.isNewCamerMode)
        {
            m_cameraController.AnchorOffset = GameController.CAMERA_POS;
        }
        else
        {
            m_cameraController.AnchorOffset = Vector3.zero;
        }
        transform.position = Vector3.zero;
        m_cameraParent.position = Vector3.zero;
        m_cameraParent.rotation = Quaternion.identity;
        m_cameraController.enabled = true;

        slowTimer = slowTime;
        gameEndSlowTimer = gameEndSlowTime;
        m_ScoreText.text = string.Empty;
        if (GameLauncher._gameLancher.isNewCamerMode)
        {
            cameraShake.ResetCamera();
        }
    }

    //改变相机的模式
    private void ChangeCameraFollowType(object _followType)
    {
        // The payload is unboxed to int and then cast, so it must be a boxed int or an int-based
        // enum; anything else throws InvalidCastException.
        SwitchFollowType((CameraFollowType)((int)_followType));
    }

    private void CameraPathFollow(object pathFollowTrigger)
    {
        // Path following happens only in old mode; in new mode this event does nothing.
        if (!GameLauncher._gameLancher.isNewCamerMode)
        {
            CameraFollow_Path _trigger = pathFollowTrigger as CameraFollow_Path;
            SplineMotor _motor = m_cameraController.GetMotor<SplineMotor>(m_pathMotorName);
            _motor.PathOwner = _trigger._path;
            _motor.Anchor = Ball.theBall.transform;
            _motor.AnchorOffset = GameController.CAMERA_POS;
            // Control point 0 of the trigger's spline moves to the camera parent's current
            // position, converted into the path's local space, so the path begins where the camera
            // is.
            Vector3 localPos = _trigger._path.InverseTransformPoint(m_cameraParent.position);
            _trigger._path.GetComponent<com.ootii.Geometry.BezierSpline>().SetControlPoint(0, localPos);


            // Both the None and PosRotFollow end types select motor index 0.
            if (_trigger.endActiveFollowType == CameraFollowType.Camera_None)
            {
                _motor.EndMotorIndex = 0;
            }
            if (_trigger.endActiveFollowType == CameraFollowType.Camera_PosRotFollow)
            {
                _motor.EndMotorIndex = 0;
            }

            // The path motor is activated before Start(0) and before its speed curve is applied.
            SwitchFollowType(CameraFollowType.Camera_PathFollow);


            _motor.Start(0);
            // Speed eases linearly from the trigger's m_speed at curve time 0 to
            // GameController.ROLE_SPEED at time 1.
            _motor.Speed = AnimationCurve.Linear(0, _trigger.data.m_speed, 1, GameController.ROLE_SPEED);

        }
    }

    //切换相机的运行模式
    private void SwitchFollowType(CameraFollowType _followType)
    {
        m_cameraFollowType = _followType;
        CameraMotor _motor = null;

        // New mode maps all three follow types to the same fixed motor.
        if (GameLauncher._gameLancher.isNewCamerMode)
        {
            m_posMotorName = "3rd Person Fixed";
            m_followMotorName = "3rd Person Fixed";
            m_pathMotorName = "3rd Person Fixed";
        }
        else
        {
            m_posMotorName = "3rd Person Fixed";
            m_followMotorName = "3rd Person Follow";
            m_pathMotorName = "RotationByPath";
        }


        // Camera_None and any other value leave _motor null. The current motor then stays active
        // while m_cameraFollowType still records the new type.
        switch (_followType)
        {
            case CameraFollowType.Camera_PathFollow:
                _motor = m_cameraController.GetMotor(m_pathMotorName);
                break;
            case CameraFollowType.Camera_PosFollow:
                _motor = m_cameraController.GetMotor(m_posMotorName);
                break;
            case CameraFollowType.Camera_PosRotFollow:
                _motor = m_cameraController.GetMotor(m_followMotorName);
                break;
        }
        if (_motor != null)
        {
            // Distance comes from GameController.CAMERA_MOTOR in old mode; new mode uses 0.
            if (!GameLauncher._gameLancher.isNewCamerMode)
            {
                _motor.Distance = GameController.CAMERA_MOTOR;
            }
            else
            {
                _motor.Distance = 0;
            }
            m_cameraController.ActivateMotor(_motor);
        }
    }

}
