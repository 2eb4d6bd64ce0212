/*
 * Shakes the camera by jittering its viewport rect and, when no shake is running, moves it toward
 * poses set by CameraForceMoveOpen events. Shaking and movement share one if/else-if in Update, so
 * movement pauses while the static isshakeCamera flag is set. ResetCamera clears the forced move
 * and restores the pose from the data entry keyed by GameController.CAMERA_MODEINDEX.
 */
using UnityEngine;

public class CameraShake1 : MonoBehaviour {

	public static bool isshakeCamera = false;
	private float fps = 20f;
	private float shakeDelta = 0.005f;
	private float shakeTime;
	private float frameTime;
	private float speed = 1f;

	public Camera cam;

	private Vector3 velocity;
	private Vector3 startPos;
	private RaycastHit hit = new RaycastHit();

	private bool canMove;
	private bool isForceMove;

	private Vector3 targetPos;
	private Trigger_MoveCameraType MoveType;
	private Vector3 lookAtPos;

	private void Awake()
	{
		EventDispatcher.Instance.AddListenerTrigger( EventNameList.CameraForceMoveOpen, CameraForceMoveOpen);
		EventDispatcher.Instance.AddListenerTrigger( EventNameList.SwtichGameState, SwtichGameState);
	}

	private void OnDestroy()
	{
		EventDispatcher.Instance.RemoveListenerTrigger( EventNameList.CameraForceMoveOpen, CameraForceMoveOpen);
		EventDispatcher.Instance.RemoveListenerTrigger( EventNameList.SwtichGameState, SwtichGameState);
	}

	void Start () 
	{
		cam = transform.GetComponent<Camera>();
		// Shake settings: 0.5 s long, a new offset at most every 1/40 s, and up to 0.025 of the
		// viewport each way; Update restores them when a shake ends.
		shakeTime = 0.5f;
		fps = 40f;
		frameTime = 0.008f;
		shakeDelta = 0.025f;
	}
	
	// Update is called once per frame
	void Update () {
		
		if (isshakeCamera)
		{
			if( shakeTime>0 )
			{
				
				shakeTime -= Time.deltaTime;
				if( shakeTime <= 0 )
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
					
					if( frameTime > (1.0 / fps) )
					{
						frameTime = 0;
						cam.rect = new Rect(shakeDelta*(-1 + 2f * Random.value), shakeDelta*(-1 + 2f * Random.value), 1f, 1f);
					}
				}
			}
		}
		else if (isForceMove && Ball.theBall != null && Ball.theBall.CurrentState != BallState.DropDie)
		{
			
			if( MoveType == Trigger_MoveCameraType.Follow )
			{
				// Follow closes speed * 0.5 * deltaTime of the gap to the ball's
				// CameraFollowTransform each frame, for example 4 * 0.5 * 0.02 = 4% per frame.
				// Other types step toward the local targetPos at speed units per second.
				transform.position= Vector3.Lerp( transform.position, Ball.theBall.CameraFollowTransform.position, speed * 0.5f *Time.deltaTime );
			}else
			{
				if( transform.localPosition != targetPos )
				{
					transform.localPosition = Vector3.MoveTowards(transform.localPosition,targetPos, speed * Time.deltaTime);
				}
			}

            // Aims at the ball plus lookAtPos, using speed as the Slerp rate as well.
            Quaternion target = Quaternion.LookRotation(Ball.theBall.transform.position + lookAtPos - transform.position);
            transform.localRotation = Quaternion.Slerp(transform.rotation, target, speed * Time.deltaTime);
            
		}
	}

	private void CameraForceMoveOpen( object eventdata )
	{
		TriggerMoveCamera data =(TriggerMoveCamera)eventdata;
		// Setting isForceMove turns on the movement branch in Update; ResetCamera is where it is
		// turned off again.
		isForceMove = true;
		speed = data.readedData.moveSpeed;
		targetPos = data.readedData.toPos;
		lookAtPos = data.readedData.lookAtPos;
		MoveType = data.data.moveType;
		// Keeps the ball's follow point at the same offset that Follow mode chases.
		Ball.theBall.CameraFollowTransform.localPosition = targetPos;
	}

	private void SwtichGameState( object eventdata )
	{
		GameState type =( GameState )((int)eventdata);

		switch ( type ) 
		{
		case GameState.GAME_RESET:
		{
			break;
		}
		}
	}

	public void ResetCamera()
	{
		if( Ball.theBall != null )
		{
			isForceMove = false;
			MoveCameraData dataCamera = new MoveCameraData();
			// If the key is missing, a freshly constructed MoveCameraData supplies the pose.
			if ( GameDataModule.m_ListMoveCameraData.ContainsKey( GameController.CAMERA_MODEINDEX) )
            {
                dataCamera = GameDataModule.m_ListMoveCameraData[GameController.CAMERA_MODEINDEX];
			}
            transform.localPosition = dataCamera.toPos;
            lookAtPos = dataCamera.lookAtPos;
            speed = dataCamera.moveSpeed;

            // Here lookAtPos is aimed at as a world point, whereas Update adds it to the ball's
            // position.
            Quaternion target = Quaternion.LookRotation(lookAtPos - transform.position);
            transform.localRotation = target;
        }
    }

}
