// Stand-in for the ootii camera motor (the class; its delegates live in src's CameraMotor.cs): a
// component on the rig, named for CameraController.GetMotor. It keeps the rig Distance back along
// the rig's forward from the rig's anchor plus offset, so the rig looks at that point.
using UnityEngine;

namespace com.ootii.Cameras
{
    public class CameraMotor : MonoBehaviour
    {
        public string Name;
        public float Distance = 3f;

        [HideInInspector]
        public CameraController RigController;

        public virtual void RigLateUpdate(float deltaTime)
        {
            if (RigController == null || RigController.Anchor == null) return;
            Transform rig = RigController.transform;
            Vector3 focus = RigController.Anchor.position + RigController.AnchorOffset;
            rig.position = focus - rig.forward * Distance;
        }
    }
}
