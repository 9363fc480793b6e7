using UnityEngine;

namespace DrateRio
{
    /// <summary>
    /// Each frame casts a ray down from above each foot and puts the foot where it hits.
    /// </summary>
    internal class GroundIK : GroundIKAgent
    {
        /// <summary>
        /// How far above the foot the ray starts, and how far it reaches.
        /// </summary>
        const float RayHeight = 0.5f;
        const float RayLength = 1f;

        readonly Transform[] feet;
        bool active;

        public LayerMask Layers { get; set; } = -1;

        internal GroundIK(Animator animator)
        {
            feet = new[] { animator.GetBoneTransform(HumanBodyBones.LeftFoot), animator.GetBoneTransform(HumanBodyBones.RightFoot) };
        }

        public bool Start()
        {
            active = true;
            return true;
        }

        public bool Stop()
        {
            active = false;
            return true;
        }

        internal void Apply()
        {
            if (!active) return;
            foreach (Transform foot in feet)
            {
                RaycastHit hit;
                if (Physics.Raycast(foot.position + Vector3.up * RayHeight, Vector3.down, out hit, RayLength, Layers))
                {
                    foot.position = hit.point;
                }
            }
        }
    }
}
