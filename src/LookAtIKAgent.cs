using UnityEngine;

namespace DrateRio
{
    /// <summary>
    /// Turns body, head and eyes toward a point or a followed object.
    /// </summary>
    public interface LookAtIKAgent
    {
        /// <summary>
        /// 看向某个坐标
        /// </summary>
        void LookAt(Vector3 pos);

        /// <summary>
        /// 视线跟随某个物体
        /// </summary>
        void LookFollow(GameObject aim);

        /// <summary>
        /// Each part turns by weight times its own weight; a clamp weight of 1 holds that part
        /// still, 0 leaves it free.
        /// </summary>
        void SetLookAtWeight(float weight, float bodyWeight, float headWeight, float eyesWeight, float clampWeight, float clampWeightHead, float clampWeightEyes);

        /// <summary>
        /// 停止看向
        /// </summary>
        bool Stop();
    }
}
