using UnityEngine;

namespace DrateRio
{
    /// <summary>
    /// Turns the spine, then the head, then the eyes so that each one's forward (+z) points more
    /// toward the target. A bone that nothing animated since the last frame is turned from the
    /// pose it had before, so the turn does not add up frame by frame.
    /// </summary>
    internal class LookAtIK : LookAtIKAgent
    {
        readonly Transform[] bones;
        readonly Quaternion[] pose;
        readonly Quaternion[] written;
        bool active;
        Vector3 point;
        GameObject follow;
        float weight, bodyWeight, headWeight, eyesWeight, clampWeight, clampWeightHead, clampWeightEyes;

        internal LookAtIK(Animator animator)
        {
            bones = new[] { animator.GetBoneTransform(HumanBodyBones.Spine), animator.GetBoneTransform(HumanBodyBones.Head), animator.GetBoneTransform(HumanBodyBones.LeftEye), animator.GetBoneTransform(HumanBodyBones.RightEye) };
            pose = new Quaternion[bones.Length];
            written = new Quaternion[bones.Length];
        }

        public void LookAt(Vector3 pos)
        {
            point = pos;
            follow = null;
            active = true;
        }

        public void LookFollow(GameObject aim)
        {
            follow = aim;
            active = true;
        }

        public void SetLookAtWeight(float weight, float bodyWeight, float headWeight, float eyesWeight, float clampWeight, float clampWeightHead, float clampWeightEyes)
        {
            this.weight = weight;
            this.bodyWeight = bodyWeight;
            this.headWeight = headWeight;
            this.eyesWeight = eyesWeight;
            this.clampWeight = clampWeight;
            this.clampWeightHead = clampWeightHead;
            this.clampWeightEyes = clampWeightEyes;
        }

        public bool Stop()
        {
            Restore();
            active = false;
            follow = null;
            return true;
        }

        internal void Apply()
        {
            if (!active) return;
            Restore();
            Vector3 target = follow != null ? follow.transform.position : point;
            float[] amounts = { weight * bodyWeight, weight * headWeight, weight * eyesWeight, weight * eyesWeight };
            float[] clamps = { clampWeight, clampWeightHead, clampWeightEyes, clampWeightEyes };
            for (int i = 0; i < bones.Length; i++)
            {
                if (bones[i] == null) continue;
                pose[i] = bones[i].localRotation;
                Turn(bones[i], target, amounts[i], clamps[i]);
                written[i] = bones[i].localRotation;
            }
        }

        /// <summary>
        /// Puts back the pose of each bone still as this IK left it.
        /// </summary>
        void Restore()
        {
            for (int i = 0; i < bones.Length; i++)
            {
                if (bones[i] != null && bones[i].localRotation.Equals(written[i])) bones[i].localRotation = pose[i];
            }
        }

        /// <summary>
        /// Turns the bone by amount of the way to the target, at most (1 - clamp) * 180 degrees.
        /// </summary>
        static void Turn(Transform bone, Vector3 target, float amount, float clamp)
        {
            if (amount <= 0f) return;
            Quaternion full = Quaternion.FromToRotation(bone.rotation * Vector3.forward, target - bone.position);
            float angle = Quaternion.Angle(Quaternion.identity, full);
            float limit = 180f * (1f - Mathf.Clamp01(clamp));
            float t = angle > 0f ? Mathf.Min(Mathf.Clamp01(amount), limit / angle) : 0f;
            bone.rotation = Quaternion.Slerp(Quaternion.identity, full, t) * bone.rotation;
        }
    }
}
