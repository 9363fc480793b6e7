using System.Collections.Generic;

using UnityEngine;

namespace DrateRio
{
    /// <summary>
    /// Control of one animation layer. Its settings apply only to this layer, so other layers keep
    /// playing while it is paused or stopped.
    /// </summary>
    public interface LayerAgent
    {
        /// <summary>
        /// 播放动画
        /// </summary>
        /// <param name="clip"></param>
        /// <param name="param"></param>
        void Play(AnimationClip clip, AnimationParam param, FinishedDelegate finish = null);

        /// <summary>
        /// 播放动画
        /// </summary>
        /// <param name="guid"></param>
        /// <param name="param"></param>
        void Play(string guid, AnimationParam param, FinishedDelegate finish = null);

        /// <summary>
        /// 改变动画
        /// </summary>
        /// <param name="clip"></param>
        void SetAnimation(AnimationClip clip, FinishedDelegate finish = null);

        /// <summary>
        /// 改变动画
        /// </summary>
        /// <param name="guid"></param>
        void SetAnimation(string guid, FinishedDelegate finish = null);

        /// <summary>
        /// 设置播放速度
        /// </summary>
        /// <param name="speed"></param>
        void SetSpeed(float speed);

        /// <summary>
        /// 设置循环
        /// </summary>
        /// <param name="loop"></param>
        void SetLoop(bool loop);

        /// <summary>
        /// 设置倒播
        /// </summary>
        /// <param name="reverse"></param>
        void SetReverse(bool reverse);

        /// <summary>
        /// 设置蒙版
        /// </summary>
        /// <param name="mask"></param>
        void SetMask(List<SkeletonPart> mask);

        /// <summary>
        /// 设置播放一次的回调(只有执行SetLoop(false)该回调才有意义)
        /// </summary>
        /// <param name="callback"></param>
        void SetPlayOnceCallback(ProgressDelegate callback);

        /// <summary>
        /// 设置起始时间
        /// </summary>
        /// <param name="time"></param>
        void SetStartTime(float time);

        /// <summary>
        /// 设置结束时间
        /// </summary>
        /// <param name="time"></param>
        void SetEndTime(float time);

        /// <summary>
        /// 设置当前动画时间
        /// </summary>
        /// <param name="time"></param>
        void SetTime(float time);

        /// <summary>
        /// 获取当前动画播放时间
        /// </summary>
        /// <returns></returns>
        float GetTime();

        /// <summary>
        /// 获取当前动画
        /// </summary>
        /// <returns></returns>
        AnimationClip GetAnimation();

        /// <summary>
        /// 停止此动画层动画
        /// </summary>
        void Stop();

        /// <summary>
        /// 暂停此动画层动画
        /// </summary>
        void Pause();

        /// <summary>
        /// 恢复动画层动画
        /// </summary>
        void Resume();
    }
}
