using UnityEngine;

namespace DrateRio
{
    /// <summary>
    /// The character's IK, applied to the bones in LateUpdate, after the layers have been sampled.
    /// </summary>
    public class AvatarIK : MonoBehaviour
    {
        internal LookAtIK LookAt;
        internal GroundIK Ground;
        internal GrabIK LeftGrab;
        internal GrabIK RightGrab;

        internal void Init(Animator animator)
        {
            LookAt = new LookAtIK(animator);
            Ground = new GroundIK(animator);
            LeftGrab = new GrabIK(animator, GrabIK.Type.LeftHand);
            RightGrab = new GrabIK(animator, GrabIK.Type.RightHand);
        }

        void LateUpdate()
        {
            LookAt.Apply();
            Ground.Apply();
            LeftGrab.Apply();
            RightGrab.Apply();
        }
    }
}
