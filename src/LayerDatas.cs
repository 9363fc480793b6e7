/*
 * A value-type handle for one animation layer, holding the layer index and the MotionDatas it was
 * built with. Every member passes that pair on to MotionPlayer, MotionCore or AnimationNDR.
 * Playing or changing by guid loads the clip asynchronously and reports load errors through finish
 * with Success false.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DrateRio
{
    public struct LayerDatas : LayerAgent
    {
        int Index { get; set; }
        MotionDatas Datas;

        public LayerDatas(int index, MotionDatas datas)
        {
            Index = index;
            Datas = datas;
        }

        /// <summary>
        /// A null param becomes a default AnimationParam, and the layer in the motion param is
        /// always overwritten with this handle's index.
        /// </summary>
        public void Play(AnimationClip clip, AnimationParam param = null, FinishedDelegate finish = null)
        {
            if (param == null)
            {
                param = new AnimationParam();
            }
            var p = param.GetMotionParam( );
            p.Layer = Index;
            // A clip played directly replaces a guid still loading for the layer.
            Datas.ReadingGUID[Index] = null;
            // The layer's parameters are set up before the clip starts, in the same order the guid
            // path uses.
            MotionCore.InitParam(Datas, p);
            MotionPlayer.Play(Datas, Index, clip, finish);
        }

        /// <summary>
        /// Loads the clip by guid without waiting. Only the last request of this layer plays; a
        /// request made later on the layer turns earlier pending ones into failures.
        /// </summary>
        public void Play(string guid, AnimationParam param = null, FinishedDelegate finish = null)
        {
            // Marks this request as the layer's latest, so a load that finishes late can tell it
            // was overridden.
            object request = new object();
            Datas.ReadingGUID[Index] = request;
            if (param == null)
            {
                param = new AnimationParam();
            }
            var p = param.GetMotionParam();
            p.Layer = Index;
            // Locals are copied because a lambda in a struct cannot capture this.
            var datas = Datas;
            int idx = Index;
            // Example: Play("a") and then Play("b") before "a" loads leaves b's marker in
            // ReadingGUID. When "a" arrives, its finish receives a failure and only "b" plays. A
            // direct Play(clip) in between sets the slot to null, so both pending loads fail.
            AnimationNDR.GetAnimationClip(guid, (data) =>
            {
                // Plays only if no newer request was made on the layer while this one was loading.
                if (datas.ReadingGUID[idx] == request)
                {
                    MotionCore.InitParam(datas, p);
                    MotionPlayer.Play(datas, idx, data, finish);
                }
                else
                {
                    finish?.Invoke(new FinishData { Success = false, Error = "被后续动画覆盖" });
                }
            }, (err) =>
            {
                finish?.Invoke(new FinishData { Success = false, Error = err });
            });
        }

        public void SetAnimation(AnimationClip clip, FinishedDelegate finish = null)
        {
            MotionPlayer.ChangeAnimation(Datas, Index, clip, finish);
        }

        /// <summary>
        /// Unlike Play(guid), this leaves ReadingGUID unchanged, so every load that completes is
        /// applied in the order the loads finish.
        /// </summary>
        public void SetAnimation(string guid, FinishedDelegate finish = null)
        {
            var datas = Datas;
            int idx = Index;
            AnimationNDR.GetAnimationClip(guid, (data) =>
            {
                MotionPlayer.ChangeAnimation(datas, idx, data, finish);
            }, (err) =>
            {
                finish?.Invoke(new FinishData { Success = false, Error = err });
            });
        }

        public void SetSpeed(float speed)
        {
            // Speed, loop, reverse, mask, play-once callback, start and end time each go to
            // MotionCore.SetParam under their own ParamType on this layer.
            MotionCore.SetParam(Datas, Index, ParamType.Speed, speed);
        }

        public void SetLoop(bool loop)
        {
            MotionCore.SetParam(Datas, Index, ParamType.Loop, loop);
        }

        public void SetReverse(bool reverse)
        {
            MotionCore.SetParam(Datas, Index, ParamType.Reverse, reverse);
        }

        public void SetMask(List<SkeletonPart> mask)
        {
            // The mask list is wrapped in a Skeleton before it is passed as the parameter value.
            var skeleton = new Skeleton(mask);
            MotionCore.SetParam(Datas, Index, ParamType.Skeleton, skeleton);
        }

        public void SetPlayOnceCallback(ProgressDelegate callback)
        {
            MotionCore.SetParam(Datas, Index, ParamType.PlayOnceCallback, callback);
        }

        public void SetStartTime(float time)
        {
            MotionCore.SetParam(Datas, Index, ParamType.Begin, time);
        }

        public void SetEndTime(float time)
        {
            MotionCore.SetParam(Datas, Index, ParamType.End, time);
        }

        public void SetTime(float time)
        {
            // Sets the current time; GetTime reads it back from the same layer.
            MotionCore.SetCurrentTime(Datas, Index, time);
        }
        public float GetTime()
        {
            return MotionCore.GetCurrentTime(Datas, Index);
        }

        public AnimationClip GetAnimation()
        {
            return MotionCore.GetAnimationClip(Datas, Index);
        }
        public void Stop()
        {
            // Stop, Pause and Resume act on this layer index only.
            MotionCore.Stop(Datas, Index);
        }

        public void Pause()
        {
            MotionCore.Pause(Datas, Index);
        }

        public void Resume()
        {
            MotionCore.Resume(Datas, Index);
        }
    }
}
