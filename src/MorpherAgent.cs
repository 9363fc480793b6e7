using UnityEngine;

namespace DrateRio
{
    /// <summary>
    /// Face control: voice-driven lip-sync, blendshapes and facial animation clips. Audio and
    /// animation can be paused or resumed separately.
    /// </summary>
    public interface MorpherAgent
    {
        /// <summary>
        /// 继承自之前实现，播放语音，导致口型动画,如果还有动画，正常播放
        /// </summary>
        /// <param name="clip"></param>
        /// <param name="finish"></param>
        bool Play(AudioClip clip, FinishedDelegate finish = null);

        /// <summary>
        /// Plays the input string without an asset type.
        /// </summary>
        bool Play(string input, FinishedDelegate finish = null);

        /// <summary>
        /// 继承自之前实现，播放blendshape动画
        /// </summary>
        /// <param name="key"></param>
        /// <param name="value"></param>
        /// <param name="time"></param>
        /// <param name="finish"></param>
        bool Play(BlendShapeKey key, float value, float time, FinishedDelegate finish = null);

        /// <summary>
        /// 直接播放animation动画，不限制权重层
        /// </summary>
        /// <param name="clip"></param>
        /// <param name="finish"></param>
        bool Play(AnimationClip clip, FinishedDelegate finish = null);

        /// <summary>
        /// 直接播放animation动画，不限制权重层
        /// </summary>
        /// <param name="clip"></param>
        /// <param name="param"></param>
        /// <param name="finish"></param>
        bool Play(AnimationClip clip, AnimationParam param, FinishedDelegate finish = null);

        /// <summary>
        /// 播放各类型资源，支持本地资源与url加载
        /// </summary>
        /// <param name="input"></param>
        /// <param name="assetType"></param>
        /// <param name="finish"></param>
        bool Play(string input, AssetType assetType, FinishedDelegate finish = null);

        /// <summary>
        /// Layer handle for the face animation, for control beyond Play.
        /// </summary>
        LayerAgent GetAnimationLayerAgent();

        /// <summary>
        /// 暂停动画
        /// </summary>
        /// <returns></returns>
        bool Pause();

        /// <summary>
        /// 暂停音频，导致动画开启Sample模式，
        /// （如果音频未停止，导致音频播放完毕播放动画用于表情口型）
        /// </summary>
        /// <returns></returns>
        bool PauseAudio();

        /// <summary>
        /// 恢复动画
        /// </summary>
        /// <returns></returns>
        bool Resume();

        /// <summary>
        /// 恢复音频，导致音频关闭Sample模式
        /// （如果音频未停止，导致音频播放完毕播放动画用于表情口型）
        /// </summary>
        /// <returns></returns>
        bool ResumeAudio();

        /// <summary>
        /// 停止动画
        /// </summary>
        /// <returns></returns>
        bool Stop();
 
        /// <summary>
        /// 设置音频播放状态
        /// </summary>
        /// <param name="state"></param>
        /// <returns></returns>
        bool SetAudioMute(bool state);

        /// <summary>
        /// 设置音频播放时间
        /// </summary>
        /// <param name="time"></param>
        /// <returns></returns>
        bool SetAudioTime(float time);

        /// <summary>
        /// 获取音频播放时间
        /// </summary>
        /// <returns></returns>
        float GetAudioTime();

        /// <summary>
        /// Returns the clip that drives the lip-sync.
        /// </summary>
        AudioClip GetAudio();
    }
}
