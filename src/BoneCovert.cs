using System;
using UnityEngine;

namespace DrateRio.Covert
{
    /// <summary>
    /// Converts the project's bone enums to the engine's HumanBodyBones; the names are the same
    /// but for their case.
    /// </summary>
    internal static class BoneCovert
    {
        internal static HumanBodyBones ToHumanBodyBones(this SkeletonPart part)
        {
            return Enum.Parse<HumanBodyBones>(part.ToString(), true);
        }

        internal static HumanBodyBones ToHumanBodyBones(this BoneType type)
        {
            return Enum.Parse<HumanBodyBones>(type.ToString(), true);
        }
    }
}
