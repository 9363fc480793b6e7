using UnityEngine;

namespace DrateRio
{
    /// <summary>
    /// Body animation control for one character. Play returns a LayerAgent for further control of
    /// that playback; PlayWith plays alongside a running Animator, so only the current time can be
    /// read and loop or time range cannot be set.
    /// </summary>
    public interface AnimationAgent
    {

        /// <summary>
        /// 暂停动画
        /// </summary>
        /// <returns></returns>
        bool Pause();

        /// <summary>
        /// 恢复动画
        /// </summary>
        /// <returns></returns>
        bool Resume();

        /// <summary>
        /// 停止动画
        /// </summary>
        /// <returns></returns>
        bool Stop();

        /// <summary>
        /// 设置速度（所有）
        /// </summary>
        /// <param name="speed"></param>
        /// <returns></returns>
        bool SetSpeed(float speed);

        /// <summary>
        /// 播放animator动画（使用animation）
        /// </summary>
        /// <param name="clip"></param>
        /// <param name="param"></param>
        /// <param name="finish"></param>
        /// <returns></returns>
        LayerAgent Play(AnimationClip clip, AnimationParam param, FinishedDelegate finish = null);

        /// <summary>
        /// 播放animator动画（使用animation）
        /// </summary>
        /// <param name="guid"></param>
        /// <param name="param"></param>
        /// <param name="finish"></param>
        /// <returns></returns>
        LayerAgent Play(string guid, AnimationParam param, FinishedDelegate finish = null);

        /// <summary>
        /// 在Animator动画过程中播放动画，只能获取当前动画时间，不能设置动画参数（循环，时间范围等等）
        /// </summary>
        /// <param name="clip"></param>
        /// <param name="param"></param>
        /// <param name="finish"></param>
        /// <returns></returns>
        LayerAgent PlayWith(AnimationClip clip, AnimationParam param, FinishedDelegate finish = null);

        /// <summary>
        /// 在Animator动画过程中播放动画，只能获取当前动画时间，不能设置动画参数（循环，时间范围等等）
        /// </summary>
        /// <param name="guid"></param>
        /// <param name="param"></param>
        /// <param name="finish"></param>
        /// <returns></returns>
        LayerAgent PlayWith(string guid, AnimationParam param, FinishedDelegate finish = null);

        /// <summary>
        /// 设置animator开关
        /// </summary>
        /// <param name="enable"></param>
        /// <returns></returns>
        bool SetAnimatorState(bool enable);
    }
}
