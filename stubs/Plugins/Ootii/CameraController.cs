// Stand-in for the ootii camera controller: a rig with an anchor and motors found by name; while
// enabled, the active motor places the rig in LateUpdate.
using System.Collections.Generic;
using UnityEngine;

namespace com.ootii.Cameras
{
    public abstract class BaseCameraRig : MonoBehaviour
    {
        public Transform Anchor;
        public Vector3 AnchorOffset;

        private Camera mCamera;

        // The Camera on the rig or below it.
        public Camera Camera
        {
            get
            {
                if (mCamera == null) mCamera = GetComponentInChildren<Camera>();
                return mCamera;
            }
        }
    }

    public class CameraController : BaseCameraRig
    {
        // Filled by the prefab, or else gathered in Awake from the CameraMotor components on the rig
        // and below it, in prefab order.
        public List<CameraMotor> Motors = new List<CameraMotor>();
        public CameraMotorEvent MotorActivated;

        public CameraMotor ActiveMotor { get; private set; }

        public void Awake()
        {
            Motors.RemoveAll(m => m == null);
            if (Motors.Count == 0) Motors.AddRange(GetComponentsInChildren<CameraMotor>());
            foreach (CameraMotor motor in Motors) motor.RigController = this;
        }

        public CameraMotor GetMotor(string name)
        {
            return Motors.Find(m => m != null && m.Name == name);
        }

        public T GetMotor<T>(string name) where T : CameraMotor
        {
            return GetMotor(name) as T;
        }

        public void ActivateMotor(CameraMotor motor)
        {
            if (motor == null) return;
            motor.RigController = this;
            ActiveMotor = motor;
            if (MotorActivated != null) MotorActivated(motor);
        }

        public void ActivateMotor(int index)
        {
            if (index >= 0 && index < Motors.Count) ActivateMotor(Motors[index]);
        }

        public void LateUpdate()
        {
            if (ActiveMotor != null) ActiveMotor.RigLateUpdate(Time.deltaTime);
        }
    }
}
