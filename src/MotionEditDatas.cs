/*
 * A value-type handle that forwards every bone-editing call to MotionEditorCore together with the
 * MotionDatas it holds. Start, Stop, Pause and Resume return MotionEditorCore's result unchanged.
 */
using UnityEngine;

namespace DrateRio
{
    public struct MotionEditDatas: MotionEditAgent
    {
        MotionDatas Datas;
        public MotionEditDatas(MotionDatas datas)
        {
            Datas = datas;
        }

        public bool Start()
        {
            return MotionEditorCore.StartEditor(Datas);
        }

        public bool Stop()
        {
            return MotionEditorCore.EndEditor(Datas);
        }

        public bool Resume()
        {
            return MotionEditorCore.ResumeEditor(Datas);
        }

        public bool Pause()
        {
            return MotionEditorCore.PauseEditor(Datas);
        }

        /// <summary>
        /// The getters pass the BoneType on and return MotionEditorCore's Vector3 or Quaternion as
        /// is.
        /// </summary>
        public Vector3 GetBonePosition(BoneType type)
        {
            return MotionEditorCore.GetBonePosition(Datas, type);
        }

        public Quaternion GetBoneRotation(BoneType type)
        {
            return MotionEditorCore.GetBoneRotation(Datas, type);
        }

        /// <summary>
        /// The setters return nothing, so they give the caller no success result.
        /// </summary>
        public void SetBonePosition(BoneType type, Vector3 pos)
        {
            MotionEditorCore.SetBonePosition(Datas, type, pos);
        }

        public void SetBoneRotation(BoneType type, Quaternion qua)
        {
            MotionEditorCore.SetBoneRotation(Datas, type, qua);
        }
    }
}
