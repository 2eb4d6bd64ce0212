/*
 * Keeps a transform at a fixed offset above and behind a target, eased in LateUpdate, and can
 * optionally aim it at the target. Start snaps it to that offset and starts a child AudioSource at
 * playBeginTime.
 */
using UnityEngine;

public class Follow : MonoBehaviour
{
    public bool shouldRotate;
    public Transform target;
    public float playBeginTime = 22.0f;
    public float distance = 10.0f;
    public float height = 5.0f;
    public float heightDamping = 2.0f;
    public float rotationDamping = 3.0f;

    private float wantedRotationAngle;
    private float wantedHeight;

    private float currentRotationAngle;
    private float currentHeight;

    private Quaternion currentRotation;

    private void follow()
    {
        // Damps the height toward the target's height plus height. The damped yaw is built into
        // currentRotation, but the position takes the target's x and z directly.
        if (target)
        {
            // Calculate the current rotation angles
            wantedRotationAngle = target.eulerAngles.y;
            wantedHeight = target.position.y + height;

            currentRotationAngle = transform.eulerAngles.y;
            currentHeight = transform.position.y;

            // Damp the rotation around the y-axis
            currentRotationAngle = Mathf.LerpAngle(currentRotationAngle, wantedRotationAngle, rotationDamping * Time.deltaTime);

            // Damp the height
            currentHeight = Mathf.Lerp(currentHeight, wantedHeight, heightDamping * Time.deltaTime);

            // Convert the angle into a rotation
            currentRotation = Quaternion.Euler(0, currentRotationAngle, 0);

            transform.position = target.position;
            
            // Set the height of the camera
            transform.position = new Vector3(transform.position.x, currentHeight, transform.position.z);

            // Always look at the target
            if (shouldRotate)
            {
                transform.LookAt(target);
            }
        }
    }

    void LateUpdate()
    {
        //对于一些物体需要跟随其动态改变而改变，我放在LateUpdate()中而不是Update()中，由于不同物体各自的Update()执行顺序不是确定的，
        //但是LateUpdate()一定会在Update()之后执行
        newFollow();
    }

    private void newFollow()
    {
        if (target)
        {
            // The offset uses world axes, not the target's heading: a target at (0,0,0) with
            // height 5 and distance 10 gives (0,5,-10).
            Vector3 newPos	= new Vector3(target.position.x,target.position.y+height,target.position.z-distance);
            // Velocity restarts at zero each frame, and the smoothing time is heightDamping *
            // deltaTime, for example 2 * 0.016 = 0.032 s.
            Vector3 velService	= Vector3.zero;
            transform.position	= Vector3.SmoothDamp(transform.position,newPos,ref velService, (heightDamping*Time.deltaTime));

            if (shouldRotate)
            {
                transform.LookAt(target);
            }
        }
    }

    void Start()
    {
        // target must be assigned before Start runs, since it is read here without a check.
        Vector3 newPos	= new Vector3(target.position.x,target.position.y+height,target.position.z-distance);
        transform.position = newPos;

        AudioSource _audioSource = GetComponentInChildren<AudioSource>();
        if ( _audioSource != null )
        {
            // A start time past the clip's end falls back to 0. For example, a 20 s clip with the
            // default 22 starts from the beginning.
            if (playBeginTime > _audioSource.clip.length)
            {
                playBeginTime = 0;
            }
            _audioSource.time = playBeginTime;
            _audioSource.Play();
        }
    }
}
