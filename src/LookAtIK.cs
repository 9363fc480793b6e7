using UnityEngine;

namespace DrateRio
{
    /// <summary>
    /// Turns the spine, then the head, then the eyes so that each one's forward (+z) points more
    /// toward the target.
    /// </summary>
    internal class LookAtIK : LookAtIKAgent
    {
        readonly Transform[] body;
        readonly Transform[] head;
        readonly Transform[] eyes;
        bool active;
        Vector3 point;
        GameObject follow;
        float weight, bodyWeight, headWeight, eyesWeight, clampWeight, clampWeightHead, clampWeightEyes;

        internal LookAtIK(Animator animator)
        {
            body = new[] { animator.GetBoneTransform(HumanBodyBones.Spine) };
            head = new[] { animator.GetBoneTransform(HumanBodyBones.Head) };
            eyes = new[] { animator.GetBoneTransform(HumanBodyBones.LeftEye), animator.GetBoneTransform(HumanBodyBones.RightEye) };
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
            active = false;
            follow = null;
            return true;
        }

        internal void Apply()
        {
            if (!active) return;
            Vector3 target = follow != null ? follow.transform.position : point;
            Turn(body, target, weight * bodyWeight, clampWeight);
            Turn(head, target, weight * headWeight, clampWeightHead);
            Turn(eyes, target, weight * eyesWeight, clampWeightEyes);
        }

        /// <summary>
        /// Turns each bone by amount of the way to the target, at most (1 - clamp) * 180 degrees.
        /// </summary>
        static void Turn(Transform[] bones, Vector3 target, float amount, float clamp)
        {
            foreach (Transform bone in bones)
            {
                if (bone == null || amount <= 0f) continue;
                Quaternion full = Quaternion.FromToRotation(bone.rotation * Vector3.forward, target - bone.position);
                float angle = Quaternion.Angle(Quaternion.identity, full);
                float limit = 180f * (1f - Mathf.Clamp01(clamp));
                float t = angle > 0f ? Mathf.Min(Mathf.Clamp01(amount), limit / angle) : 0f;
                bone.rotation = Quaternion.Slerp(Quaternion.identity, full, t) * bone.rotation;
            }
        }
    }
}
