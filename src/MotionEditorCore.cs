/*
 * Keeps a character's bone edits on top of its animation. SetBonePosition and SetBoneRotation
 * store each value in the MotionDatas dictionaries, keyed by bone, and write it at once through
 * BoneHelper. LateUpdate then writes all of them again each frame, so the edit replaces the pose
 * the layers sampled in Update. The Editing and EditPaused flags on MotionDatas gate the setters,
 * which do nothing until StartEditor. EndEditor empties both dictionaries.
 */
using System.Collections.Generic;
using DrateRio.Helper;
using UnityEngine;

namespace DrateRio
{
    /// <summary>
    /// Live bone editing on a MotionDatas: while editing, the bones set keep their values each
    /// frame over the animation; paused, the animation shows and the edits are kept; ended, they
    /// are dropped.
    /// </summary>
    internal static class MotionEditorCore
    {
        internal static bool Init(MotionDatas datas)
        {
            // Only checks that an Animator is set; no state changes.
            return datas.Animator != null;
        }

        internal static bool StartEditor(MotionDatas datas)
        {
            // A second start while already editing returns false and leaves the stored edits and
            // the pause flag as they are.
            if (datas.Editing) return false;
            datas.Editing = true;
            datas.EditPaused = false;
            return true;
        }

        internal static bool EndEditor(MotionDatas datas)
        {
            if (!datas.Editing) return false;
            // Bones keep the last values written until something else writes them, and the next
            // StartEditor begins with no edits.
            datas.Editing = false;
            datas.EditPositions.Clear();
            datas.EditRotations.Clear();
            return true;
        }

        internal static bool PauseEditor(MotionDatas datas)
        {
            // Returns false when not editing or already paused.
            if (!datas.Editing || datas.EditPaused) return false;
            datas.EditPaused = true;
            return true;
        }

        internal static bool ResumeEditor(MotionDatas datas)
        {
            if (!datas.Editing || !datas.EditPaused) return false;
            datas.EditPaused = false;
            // Writes the kept edits now, so they show in this frame instead of from the next
            // LateUpdate on.
            Apply(datas);
            return true;
        }

        internal static Vector3 GetBonePosition(MotionDatas datas, BoneType type)
        {
            // Reads the bone as it stands now, whether sampled or edited, not the stored edit.
            return BoneHelper.GetBonePosition(datas.gameObject, type);
        }

        internal static Quaternion GetBoneRotation(MotionDatas datas, BoneType type)
        {
            return BoneHelper.GetBoneRotation(datas.gameObject, type);
        }

        /// <summary>
        /// Kept only in edit mode; shown at once unless editing is paused.
        /// </summary>
        internal static void SetBonePosition(MotionDatas datas, BoneType type, Vector3 pos)
        {
            if (!datas.Editing) return;
            // A later set for the same bone replaces the stored value. While paused, the value is
            // stored but not shown until ResumeEditor.
            datas.EditPositions[type] = pos;
            if (!datas.EditPaused) BoneHelper.SetBonePosition(datas.gameObject, type, pos);
        }

        internal static void SetBoneRotation(MotionDatas datas, BoneType type, Quaternion qua)
        {
            if (!datas.Editing) return;
            datas.EditRotations[type] = qua;
            if (!datas.EditPaused) BoneHelper.SetBoneRotation(datas.gameObject, type, qua);
        }

        internal static void LateUpdate(MotionDatas datas)
        {
            if (datas.Editing && !datas.EditPaused) Apply(datas);
        }

        static void Apply(MotionDatas datas)
        {
            // Rotations are written before positions. Within each dictionary, the order follows
            // its enumeration.
            foreach (KeyValuePair<BoneType, Quaternion> edit in datas.EditRotations) BoneHelper.SetBoneRotation(datas.gameObject, edit.Key, edit.Value);
            foreach (KeyValuePair<BoneType, Vector3> edit in datas.EditPositions) BoneHelper.SetBonePosition(datas.gameObject, edit.Key, edit.Value);
        }
    }
}
