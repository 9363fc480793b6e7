/*
 * Each call finds the first Animator on root or below it and reads or writes the mapped bone's
 * world-space position or rotation. A write moves that bone's children with it.
 */
using DrateRio.Covert;
using UnityEngine;

namespace DrateRio.Helper
{
    /// <summary>
    /// A bone's world position and rotation on the character under root, found through its
    /// Animator.
    /// </summary>
    public static class BoneHelper
    {
        public static Vector3 GetBonePosition(GameObject root, BoneType type)
        {
            return Bone(root, type).position;
        }

        public static Quaternion GetBoneRotation(GameObject root, BoneType type)
        {
            return Bone(root, type).rotation;
        }

        public static void SetBonePosition(GameObject root, BoneType type, Vector3 pos)
        {
            Bone(root, type).position = pos;
        }

        public static void SetBoneRotation(GameObject root, BoneType type, Quaternion qua)
        {
            Bone(root, type).rotation = qua;
        }

        static Transform Bone(GameObject root, BoneType type)
        {
            // BoneType is mapped by name with case ignored; a name the engine lacks makes
            // Enum.Parse throw.
            return root.GetComponentInChildren<Animator>().GetBoneTransform(type.ToHumanBodyBones());
        }
    }
}
