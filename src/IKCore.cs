/*
 * Checks that the character's Animator has the head, feet and hands, adds one AvatarIK built from
 * that Animator, and lets callers fetch its look-at, ground and grab solvers. Each getter returns
 * null until Init has added the component.
 */
using UnityEngine;

namespace DrateRio
{
    /// <summary>
    /// Gives a character its AvatarIK and hands out that component's IK.
    /// </summary>
    internal static class IKCore
    {
        static readonly HumanBodyBones[] NeededBones = { HumanBodyBones.Head, HumanBodyBones.LeftFoot, HumanBodyBones.RightFoot, HumanBodyBones.LeftHand, HumanBodyBones.RightHand };

        /// <summary>
        /// Safe to repeat; false when the character lacks a bone IK needs.
        /// </summary>
        internal static bool Init(MotionDatas datas)
        {
            if (datas.Animator == null) return false;
            foreach (HumanBodyBones bone in NeededBones)
            {
                // Any missing bone fails Init before a component is added.
                if (datas.Animator.GetBoneTransform(bone) == null) return false;
            }
            // An existing AvatarIK is kept with its state, so repeating Init does not reset IK
            // that is running.
            if (datas.GetComponent<AvatarIK>() == null) datas.gameObject.AddComponent<AvatarIK>().Init(datas.Animator);
            return true;
        }

        internal static LookAtIKAgent GetLookAtIKAgent(MotionDatas datas)
        {
            AvatarIK ik = datas.GetComponent<AvatarIK>();
            return ik == null ? null : ik.LookAt;
        }

        internal static GroundIKAgent GetGroundIKAgent(MotionDatas datas)
        {
            AvatarIK ik = datas.GetComponent<AvatarIK>();
            return ik == null ? null : ik.Ground;
        }

        internal static GrabIKAgent GetGrabIKAgent(MotionDatas datas, GrabIK.Type type)
        {
            AvatarIK ik = datas.GetComponent<AvatarIK>();
            if (ik == null) return null;
            // Any type other than LeftHand gives the right hand.
            return type == GrabIK.Type.LeftHand ? ik.LeftGrab : ik.RightGrab;
        }
    }
}
