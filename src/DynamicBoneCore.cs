using System;

namespace DrateRio
{
    /// <summary>
    /// Finds a character's dynamic bones and switches those of one part.
    /// </summary>
    internal static class DynamicBoneCore
    {
        /// <summary>
        /// Safe to repeat: fills DynamicBones anew; false when the character has none.
        /// </summary>
        internal static bool Init(MotionDatas datas)
        {
            datas.DynamicBones.Clear();
            datas.DynamicBones.AddRange(datas.GetComponentsInChildren<DynamicBone.DynamicBoneAgent>());
            return datas.DynamicBones.Count > 0;
        }

        internal static bool StartHair(MotionDatas datas)
        {
            return Switch(datas, "hair", true);
        }

        internal static bool StartBeard(MotionDatas datas)
        {
            return Switch(datas, "beard", true);
        }

        internal static bool StopHair(MotionDatas datas)
        {
            return Switch(datas, "hair", false);
        }

        internal static bool StopBeard(MotionDatas datas)
        {
            return Switch(datas, "beard", false);
        }

        /// <summary>
        /// Starts or stops the chains whose name holds part; false when there are none.
        /// </summary>
        static bool Switch(MotionDatas datas, string part, bool start)
        {
            bool any = false;
            foreach (DynamicBone.DynamicBoneAgent bone in datas.DynamicBones)
            {
                if (bone.gameObject.name.IndexOf(part, StringComparison.OrdinalIgnoreCase) < 0) continue;
                if (start) bone.StartDynamicBone();
                else bone.StopDynamicBone();
                any = true;
            }
            return any;
        }
    }
}
