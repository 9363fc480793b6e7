/*
 * Value-type agent over a MotionDatas that switches dynamic-bone physics: the all-bones methods
 * loop over Datas.DynamicBones, while hair and beard go through DynamicBoneCore. Copies of the
 * struct share the same component and so act on the same bones.
 */
using System.Collections.Generic;
using DrateRio.DynamicBone;

namespace DrateRio
{ 
    public struct DynamicBoneDatas : DynamicBoneAgent
    {
        private MotionDatas Datas;
        public DynamicBoneDatas(MotionDatas datas)
        {
            Datas = datas;
        }
        /// <summary>
        /// Returns a new list with the same entries, so adding or removing entries leaves
        /// Datas.DynamicBones as it is.
        /// </summary>
        private List<DynamicBone.DynamicBoneAgent> GetDynamicBones()
        {
            return new List<DynamicBone.DynamicBoneAgent>(Datas.DynamicBones);
        }
        /// <summary>
        /// 开启所有物理
        /// </summary>
        public bool StartAllDynamicBone()
        {
            // Count is read once at loop start; true is returned whatever the bones do, including
            // for an empty list.
            for (int i = 0,count = Datas.DynamicBones.Count; i < count; i++)
            {
                Datas.DynamicBones[i].StartDynamicBone();
            }
            return true;
        }
        /// <summary>
        /// 关闭所有物理
        /// </summary>
        public bool StopAllDynamicBone()
        {
            for (int i = 0, count = Datas.DynamicBones.Count; i < count; i++)
            {
                Datas.DynamicBones[i].StopDynamicBone();
            }
            return true;
        }
        /// <summary>
        /// 开启头发的物理
        /// </summary>
        public bool StartHair()
        {
            // Returns DynamicBoneCore's result, unlike the all-bones methods, which always return
            // true.
            return DynamicBoneCore.StartHair(Datas);
        }
        /// <summary>
        /// 开启胡子的物理
        /// </summary>
        public bool StartBread()
        {
            return DynamicBoneCore.StartBeard(Datas);
        }
        /// <summary>
        /// 关闭头发的物理
        /// </summary>
        public bool StopHair()
        {
            return DynamicBoneCore.StopHair(Datas);
        }
        /// <summary>
        /// 关闭胡子
        /// </summary>
        public bool StopBeard()
        {
            return DynamicBoneCore.StopBeard(Datas);

        }
    }
}
