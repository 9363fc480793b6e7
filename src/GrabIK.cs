/*
 * Holds one hand's goal Transform and blend time. Start or HandFit sets them, Apply, called each
 * LateUpdate, pulls the hand toward the goal, and Stop clears the goal so Apply does nothing.
 */
using UnityEngine;

namespace DrateRio
{
    /// <summary>
    /// One hand's grab: the hand goes from its animated place to the goal over the given time and
    /// then stays on the goal as it moves.
    /// </summary>
    internal class GrabIK : GrabIKAgent
    {
        public enum Type
        {
            LeftHand,
            RightHand
        }

        readonly Transform hand;
        Transform goal;
        float time;
        float elapsed;

        internal GrabIK(Animator animator, Type type)
        {
            hand = animator.GetBoneTransform(type == Type.LeftHand ? HumanBodyBones.LeftHand : HumanBodyBones.RightHand);
        }

        public bool Start(Transform grabPosition, GameObject target, out string error, float time)
        {
            // target is only checked for null here; the hand's goal is grabPosition.
            error = grabPosition == null ? "grabPosition is null" : target == null ? "target is null" : "";
            if (error != "") return false;
            Begin(grabPosition, time);
            return true;
        }

        public bool HandFit(GameObject target, out string error, float time)
        {
            error = target == null ? "target is null" : "";
            if (error != "") return false;
            Begin(target.transform, time);
            return true;
        }

        void Begin(Transform goal, float time)
        {
            this.goal = goal;
            this.time = time;
            // Resetting elapsed makes every new grab blend in again from its start.
            elapsed = 0f;
        }

        public bool Stop()
        {
            goal = null;
            return true;
        }

        internal void Apply()
        {
            if (goal == null) return;
            elapsed += Time.deltaTime;
            // Lerp clamps the fraction at 1. With time 0.5 and 0.1-second frames it goes 0.2, 0.4
            // and reaches 1 on the fifth frame, after which the hand sits on the goal. A time of 0
            // or less snaps the hand at once.
            hand.position = Vector3.Lerp(hand.position, goal.position, time > 0f ? elapsed / time : 1f);
        }
    }
}
