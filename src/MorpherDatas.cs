/*
 * Value-type morpher agent over a MotionDatas that plays audio, animation clips and blend-shape
 * keys through MorpherCore and exposes pause, resume and audio controls. String inputs are sorted
 * by IsGuid into guid loads through AnimationNDR or local-file loads through AnimationResource,
 * and the loaded asset then goes to the matching clip overload. Clip animation always gets a fixed
 * mask of arms, shoulders and spine. Synchronous plays call finish with MorpherCore's bool; string
 * plays return true once a load has started, and finish comes later from the load callbacks.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace DrateRio
{
    public struct MorpherDatas : MorpherAgent
    {
        private MotionDatas Datas;

        public MorpherDatas(MotionDatas datas)
        {
            Datas = datas;
        }
        /// <summary>
        /// 播放音频
        /// </summary>
        public bool Play(AudioClip clip, FinishedDelegate finish = null)
        {
            // finish gets only Success; Error is left unset.
            bool success = MorpherCore.Play(Datas,clip);
            if(finish != null)
            {
                 finish(new FinishData()
                {
                    Success = success
                });
            }
            return success;
        }
        /// <summary>
        /// 播放动画
        /// </summary>
        public bool Play(AnimationClip clip, FinishedDelegate finish = null)
        {
            return Play(clip, null, finish);
        }
        /// <summary>
        /// 播放动画，Morpher中的动画可以自定义参数
        /// </summary>
        public bool Play(AnimationClip clip, AnimationParam param, FinishedDelegate finish = null)
        {
            if(param == null)
            {
                param = new AnimationParam();
            }
            // Any caller mask is replaced, and since param is changed in place, a caller's
            // AnimationParam keeps this nine-part mask afterwards.
            param.Mask = new List<SkeletonPart>();
            param.Mask.Add(SkeletonPart.leftLowerArm);
            param.Mask.Add(SkeletonPart.leftUpperArm);
            param.Mask.Add(SkeletonPart.leftHand);
            param.Mask.Add(SkeletonPart.leftShoulder);
            param.Mask.Add(SkeletonPart.rightLowerArm);
            param.Mask.Add(SkeletonPart.rightUpperArm);
            param.Mask.Add(SkeletonPart.rightHand);
            param.Mask.Add(SkeletonPart.rightShoulder);
            param.Mask.Add(SkeletonPart.spine);
            // Example: a null param yields speed 1, looping, no reversal and a Skeleton over these
            // nine parts.
            MotionParam motionParams = param.GetMotionParam();
            bool success = MorpherCore.Play(Datas, motionParams, clip);
            if (finish != null)
            {    
                finish(new FinishData() { Success = success});
            }
            return success;
        }
        /// <summary>
        /// 播放音频（输入NDR的GUID或者本地路径）
        /// 其中NDR资源创建的方式：
        /// Audio->Create->AudioResource
        /// </summary>
        public bool Play(string input, FinishedDelegate finish = null)
        {
            Action<string> failure = (string err) =>
            {
                if (finish != null)
                {
                    finish(new FinishData() { Success = false, Error = err });
                }
            };
            // Lambdas in a struct cannot capture this, so a copy named that is captured; it holds
            // the same Datas, so playing through it acts on the same component.
            MorpherDatas that = this;
            Action<AudioClip> success = (AudioClip clip) => { that.Play(clip, finish); };
            // The guid test comes first: an input shaped like a guid is loaded through
            // AnimationNDR even if a file of that name exists.
            if (IsGuid(input))
            {
                AnimationNDR.GetAudioClip(input, success, failure);
            }
            else if (File.Exists(input))      
            {
                // Only inputs that name an existing local file reach this branch.
                AnimationResource.GetAudioClipWithLocalPath(input, success, failure);
            }
            else 
            {
                // Neither a guid nor an existing file: finish fails at once, and this is the only
                // false return of the method.
                if (finish != null)
                {
                    finish(new FinishData() { Success = false, Error = "输入错误，播放新动画失败" });
                }
                return false;
            }
            // true means a load has started, not that audio has played.
            return true;
        }
        /// <summary>
        /// 播放动画或音频（输入NDR的GUID或者本地路径）
        /// 其中NDR资源创建的方式：
        /// Audio->Create->AudioResource
        /// Animation->Create->AnimationResource
        /// </summary>
        /// <param name="input">GUID/本地路径</param>
        /// <param name="assetType">资源类型</param>
        public bool Play(string input, AssetType assetType, FinishedDelegate finish = null)
        {
            // Any non-AnimationClip asset type is treated as audio.
            if (assetType == AssetType.AnimationClip)
            {
                // param is null, so the clip plays with default settings plus the morpher mask.
                return PlayAnimation(input, null,finish);
            }
            return Play(input,finish);
        }
        public bool Play(string input,AnimationParam param, FinishedDelegate finish = null)
        {
            return PlayAnimation(input, param, finish);
        }
        private bool PlayAnimation(string input,AnimationParam param,FinishedDelegate finish = null)
        {
            Action<string> failure = (string err) =>
            {
                if (finish != null)
                {
                    finish(new FinishData() { Success = false, Error = err });
                }
            };
            MorpherDatas that = this;
            // param is captured as given and receives the mask only when the clip arrives and the
            // clip overload runs.
            Action<AnimationClip> success = (AnimationClip clip) => { that.Play(clip, param, finish); };
            if (IsGuid(input))
            {
                AnimationNDR.GetAnimationClip(input, success, failure);
            }
            else if (File.Exists(input))
            {
                AnimationResource.GetAnimationClipWithLocalPath(input, success, failure);
            }
            else 
            {
                if (finish != null)
                {
                    finish(new FinishData() { Success = false, Error = "输入错误，播放新动画失败" });
                }
                return false;
            }
            return true;
        }
        /// <summary>
        /// Checks shape only: length 36 and five dash-separated parts of ASCII letters or digits.
        /// Part lengths are not checked, so a 10-2-4-4-12 split passes like 8-4-4-4-12, and any
        /// ASCII letter counts, not only hex digits.
        /// </summary>
        private static bool IsGuid(string strSrc)
        {
            if (string.IsNullOrEmpty(strSrc) || strSrc.Length != 36)
            {
                return false;
            }
            // Split keeps empty parts, so two adjacent dashes still make a part, which passes the
            // character loop.
            string[] parts = strSrc.Split('-');
            if (parts.Length != 5)
            {
                return false;
            }
            foreach (string part in parts)
            {
                foreach (char c in part)
                {
                    bool isDigit = c >= '0' && c <= '9';
                    bool isUpper = c >= 'A' && c <= 'Z';
                    bool isLower = c >= 'a' && c <= 'z';
                    if (!isDigit && !isUpper && !isLower)
                    {
                        return false;
                    }
                }
            }
            return true;
        }
        /// <summary>
        /// 播放Morpher中表情动画
        /// </summary>
        public bool Play(BlendShapeKey key, float value, float time, FinishedDelegate finish = null)
        {
            bool success = MorpherCore.Play(Datas, key, value, time);
            if (finish != null)
            {
                finish(new FinishData()
                {
                    Success = success
                });
            }
            return success;
        }

        public LayerAgent GetAnimationLayerAgent()
        {
            // Bound to Datas.MorpherLayerIndex rather than layer 0, so it controls that layer of
            // the shared component.
            return new LayerDatas(Datas.MorpherLayerIndex,Datas);
        }
        /// <summary>
        /// 停止Morpher动画
        /// </summary>
        public bool Stop()
        {
            return MorpherCore.Stop(Datas);
        }
        /// <summary>
        /// 暂停Morpher动画
        /// </summary>
        public bool Pause()
        {
            return MorpherCore.Pause(Datas);
        }
        /// <summary>
        /// 暂停Morpher音频
        /// </summary>
        public bool PauseAudio()
        {
            return MorpherCore.PauseAudio(Datas);
        }
        /// <summary>
        /// 继续改Morpher动画
        /// </summary>
        public bool Resume()
        {
            return MorpherCore.Resume(Datas);
        }
        /// <summary>
        /// 继续改Morpher音频
        /// </summary>
        public bool ResumeAudio()
        {
            return MorpherCore.ResumeAudio(Datas);
        }
        public bool SetAudioMute(bool state)
        {
            return MorpherCore.SetAudioMute(Datas, state);
        }
        public bool SetAudioTime(float time)
        {
            // time goes straight to MorpherCore with no range check here.
            return MorpherCore.SetAudioTime(Datas, time);
        }
        public float GetAudioTime()
        {
            return MorpherCore.GetAudioTime(Datas);
        }
        public AudioClip GetAudio()
        {
            return MorpherCore.GetAudio(Datas);
        }
    }
}
