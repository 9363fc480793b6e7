using UnityEngine;

namespace DrateRio
{
    /// <summary>
    /// Live bone editing. Start turns it on and Stop turns it off; Pause and Resume hold editing
    /// without leaving edit mode. Bone position and rotation are read and written one BoneType at a
    /// time.
    /// </summary>
    public interface MotionEditAgent
    {
        /// <summary>
        /// 开启编辑模式
        /// </summary>
        /// <returns></returns>
        bool Start();

        /// <summary>
        /// 关闭编辑模式
        /// </summary>
        /// <returns></returns>
        bool Stop();

        /// <summary>
        /// 恢复编辑
        /// </summary>
        /// <returns></returns>
        bool Resume();

        /// <summary>
        /// 暂停编辑
        /// </summary>
        /// <returns></returns>
        bool Pause();

        /// <summary>
        /// 获取骨骼位置
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        Vector3 GetBonePosition(BoneType type);

        /// <summary>
        /// 获取骨骼旋转
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        Quaternion GetBoneRotation(BoneType type);

        /// <summary>
        /// 设置骨骼位置
        /// </summary>
        /// <param name="type"></param>
        /// <param name="pos"></param>
        void SetBonePosition(BoneType type, Vector3 pos);

        /// <summary>
        /// 设置骨骼旋转
        /// </summary>
        /// <param name="type"></param>
        /// <param name="qua"></param>
        void SetBoneRotation(BoneType type, Quaternion qua);
    }
}
