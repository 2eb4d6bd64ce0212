// Stand-in for the ootii spline camera motor: after Start, moves the rig along PathOwner's
// BezierSpline at Speed (units per second, evaluated over the path's 0..1 progress), looking at
// Anchor plus AnchorOffset, and at the path's end activates the rig's motor EndMotorIndex.
using UnityEngine;
using com.ootii.Geometry;

namespace com.ootii.Cameras
{
    public class SplineMotor : CameraMotor
    {
        public Transform PathOwner;
        public Transform Anchor;
        public Vector3 AnchorOffset;
        public int EndMotorIndex = -1;
        public AnimationCurve Speed = AnimationCurve.Linear(0f, 1f, 1f, 1f);

        private float mDistance;
        private bool mRunning;

        // Starts (or restarts) the run at a fraction 0..1 of the path.
        public void Start(float rPercent)
        {
            BezierSpline spline = PathOwner != null ? PathOwner.GetComponent<BezierSpline>() : null;
            mDistance = spline != null ? rPercent * spline.Length : 0f;
            mRunning = true;
        }

        public override void RigLateUpdate(float deltaTime)
        {
            BezierSpline spline = PathOwner != null ? PathOwner.GetComponent<BezierSpline>() : null;
            if (!mRunning || spline == null || RigController == null) return;

            float length = spline.Length;
            float t = length > 0f ? Mathf.Clamp01(mDistance / length) : 1f;
            mDistance += Speed.Evaluate(t) * deltaTime;
            t = length > 0f ? Mathf.Clamp01(mDistance / length) : 1f;

            Transform rig = RigController.transform;
            rig.position = spline.GetPoint(t);
            if (Anchor != null)
            {
                Vector3 look = Anchor.position + AnchorOffset - rig.position;
                if (look.sqrMagnitude > 0f) rig.rotation = Quaternion.LookRotation(look);
            }

            if (t >= 1f)
            {
                mRunning = false;
                RigController.ActivateMotor(EndMotorIndex);
            }
        }
    }
}
