using UnityEngine;

namespace DrateRio.DynamicBone
{
    /// <summary>
    /// Put on the root of a bone chain of the model. While started, each frame after animation
    /// the bones under it lag behind their parents' motion on a damped spring and swing back;
    /// stopped, they go back to their pose. A chain whose object's name holds "hair" is hair, one
    /// that holds "beard" is beard.
    /// </summary>
    public class DynamicBoneAgent : MonoBehaviour
    {
        /// <summary>
        /// The share of the way to its rest place a bone is pulled each frame, and the share of
        /// its speed it loses.
        /// </summary>
        const float Stiffness = 0.1f;
        const float Damping = 0.2f;

        Transform[] bones;
        Vector3[] rest;
        Vector3[] positions;
        Vector3[] previous;
        bool started;

        public void StartDynamicBone()
        {
            if (started) return;
            Transform[] all = GetComponentsInChildren<Transform>();
            int count = all.Length - 1;
            bones = new Transform[count];
            rest = new Vector3[count];
            positions = new Vector3[count];
            previous = new Vector3[count];
            for (int i = 0; i < count; i++)
            {
                bones[i] = all[i + 1];
                rest[i] = bones[i].localPosition;
                positions[i] = previous[i] = bones[i].position;
            }
            started = true;
        }

        public void StopDynamicBone()
        {
            if (!started) return;
            started = false;
            for (int i = 0; i < bones.Length; i++) bones[i].localPosition = rest[i];
        }

        void LateUpdate()
        {
            if (!started) return;
            for (int i = 0; i < bones.Length; i++)
            {
                Transform parent = bones[i].parent;
                Vector3 target = parent.position + parent.rotation * rest[i];
                Vector3 velocity = (positions[i] - previous[i]) * (1f - Damping);
                previous[i] = positions[i];
                positions[i] += velocity + (target - positions[i]) * Stiffness;
                bones[i].position = positions[i];
            }
        }
    }
}
