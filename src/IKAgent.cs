/*
 * Declares the IK controls for a character: look-at by object, point or follow, foot grounding,
 * and left and right hand grab or hand fit. The start calls return typed agents (LookAtIKAgent,
 * GroundIKAgent, GrabIKAgent), each feature has its own bool stop call, and Stop covers all IK.
 */
using UnityEngine;

namespace DrateRio
{
    public interface IKAgent
    {
        /// <summary>
        /// 看着某对象
        /// </summary>
        /// <param name="aim"></param>
        /// <param name="weight"></param>
        /// <param name="bodyWeight"></param>
        /// <param name="headWeight"></param>
        LookAtIKAgent LookAt(GameObject aim, float weight=1f, float bodyWeight = 1f, float headWeight = 1f, float eyesWeight = 1f, float clampWeight = 0f, float clampWeightHead = 0f, float clampWeightEyes = 0f);
        /// <summary>
        /// Same weights as the GameObject overload, aimed at a fixed world position.
        /// </summary>
        LookAtIKAgent LookAt(Vector3 pos, float weight=1f, float bodyWeight = 1f, float headWeight = 1f, float eyesWeight = 1f, float clampWeight = 0f, float clampWeightHead = 0f, float clampWeightEyes = 0f);

        /// <summary>
        /// Takes the same defaults as LookAt: all weights 1 and all clamp weights 0.
        /// </summary>
        LookAtIKAgent LookFollow(GameObject aim, float weight=1f, float bodyWeight = 1f, float headWeight = 1f, float eyesWeight = 1f, float clampWeight = 0f, float clampWeightHead = 0f, float clampWeightEyes = 0f);

        bool StopLookIK();

        /// <summary>
        /// 开启脚部IK
        /// </summary>
        GroundIKAgent StartGroundIK();
        /// <summary>
        /// Overload that takes a LayerMask; the parameterless StartGroundIK passes none.
        /// </summary>
        GroundIKAgent StartGroundIK(LayerMask layers);

        /// <summary>
        /// 关闭脚部IK
        /// </summary>
        /// <returns></returns>
        bool StopGroundIK();

        /// <summary>
        /// Grab takes a grab Transform plus target, while hand fit takes only the target; both
        /// default time to 0.5 and report through finish.
        /// </summary>
        GrabIKAgent StartLeftGrabIK(Transform grabPosition, GameObject target, float time =  0.5f, FinishedDelegate finish = null);
        bool StopLeftGrabIK();
        GrabIKAgent StartLeftHandFit(GameObject target, float time = 0.5f, FinishedDelegate finish = null);
        bool StopLeftHandFit();

        GrabIKAgent StartRightGrabIK(Transform grabPosition, GameObject target, float time = 0.5f, FinishedDelegate finish = null);
        bool StopRightGrabIK();
        GrabIKAgent StartRightHandFit(GameObject target, float time = 0.5f, FinishedDelegate finish = null);
        bool StopRightHandFit();

        /// <summary>
        /// 关闭所有IK
        /// </summary>
        /// <returns></returns>
        bool Stop();
    }
}
