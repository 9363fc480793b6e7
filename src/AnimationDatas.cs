/*
 * Component on a character's Animator object that serves as its animation agent, passing each
 * request to MotionCore or MotionPlayer with itself as the state holder. Play replaces what runs
 * on layer 0, while PlayWith takes a fresh layer from AddNewLayer on each call. The guid overloads
 * load the clip through AnimationNDR before it plays. ReadingGUID slot 0 holds a token for the
 * newest guid load, so only the latest base-layer request plays; PlayWith loads are not part of
 * this check. Every Play returns a LayerDatas bound to the layer it used.
 */
using UnityEngine;

namespace DrateRio
{
    public class AnimationDatas : MotionDatas, AnimationAgent
    {
        /// <summary>
        /// Layer index that Play uses and that ReadingGUID is indexed by; PlayWith takes its layer
        /// from AddNewLayer instead.
        /// </summary>
        internal const int DefaultIndex = 0;
        /// <summary>
        /// 暂停当前（包括Layer）播放的动画
        /// </summary>
        public bool Pause()
        {
            // Acts through MotionCore on this whole component, layers included, and returns
            // MotionCore's result; Resume and Stop follow the same pattern.
            return MotionCore.PauseAll(this);
        }
        /// <summary>
        /// 继续当前（包括Layer）播放的动画
        /// </summary>
        public bool Resume()
        {
            return MotionCore.ResumeAll(this);
        }
        /// <summary>
        /// 停止播放当前（包括Layer）播放的动画
        /// </summary>
        public bool Stop()
        {
            return MotionCore.StopAll(this);
        }
        /// <summary>
        /// 调整动画播放速度
        /// </summary>
        public bool SetSpeed(float speed)
        {
            // Passes the value to MotionCore.SetAllParam as ParamType.Speed; no range or sign
            // check is made here.
            return MotionCore.SetAllParam(this, ParamType.Speed, speed);
        }
        /// <summary>
        /// Returns a LayerDatas for layer 0 at once, while the clip may still be loading, so the
        /// returned agent can be used before anything plays. A null param becomes a default
        /// AnimationParam. finish goes to MotionPlayer on success, gets Success false with the
        /// override message if a newer request took the layer, or gets the loader's error text.
        /// </summary>
        public LayerAgent Play(string guid,AnimationParam param, FinishedDelegate finish = null)
        {
            // Records this request as the latest of the layer so a slower earlier load cannot
            // override a newer Play.
            object request = new object();
            this.ReadingGUID[DefaultIndex] = request;
            if(param == null)
            {
                param = new AnimationParam();
            }
            // Settings are turned into a MotionParam now, so changes to param's speed, times or
            // flags after this call do not reach the queued play.
            MotionParam motionParams = param.GetMotionParam();
            AnimationNDR.GetAnimationClip(guid, (AnimationClip data) =>
            {
                // Reference comparison against the token. Example: Play(a) then Play(b) before a
                // loads; a's callback finds b's token, reports the override error and plays
                // nothing, and b plays when it arrives. A direct clip Play nulls the slot, so a
                // pending guid load fails the same way.
                if (this.ReadingGUID[DefaultIndex] == request)
                {
                    MotionCore.InitParam(this, motionParams);
                    MotionPlayer.Play(this, DefaultIndex, data, finish);
                    // Cleared as nothing is loading for the layer now.
                    this.ReadingGUID[DefaultIndex] = null;
                }else
                {
                    if (finish != null)
                    {
                        finish(new FinishData()
                        {
                            Success = false,
                            Error = "被后续动画覆盖"
                        });
                    }
                }
               
            }, (string err) => {
                // A load error leaves ReadingGUID untouched, so the token stays in slot 0 until
                // the next Play replaces it.
                if (finish != null)
                {
                    finish(new FinishData()
                    {
                        Success = false,
                        Error = err
                    });
                }
            });
            return new LayerDatas(DefaultIndex, this);
        }
        /// <summary>
        /// Plays synchronously on layer 0; finish is handed to MotionPlayer without any load step.
        /// </summary>
        public LayerAgent Play(AnimationClip clip, AnimationParam param, FinishedDelegate finish = null)
        {
            if (param == null)
            {
                param = new AnimationParam();
            }
            MotionParam motionParams = param.GetMotionParam();
            // A clip played directly replaces a guid still loading for the layer.
            ReadingGUID[DefaultIndex] = null;
            MotionCore.InitParam(this, motionParams);
            MotionPlayer.Play(this, DefaultIndex, clip, finish);
            return new LayerDatas(DefaultIndex, this);
        }
        /// <summary>
        /// The new layer is taken before loading, so the returned LayerDatas names a layer that has
        /// no clip until the load ends, and none at all if it fails. These loads are not tracked in
        /// ReadingGUID, so two PlayWith calls each play on their own layer in whatever order they
        /// finish.
        /// </summary>
        public LayerAgent PlayWith(string guid, AnimationParam param, FinishedDelegate finish = null)
        {
            int layer = AddNewLayer();
            if (param == null)
            {
                param = new AnimationParam();
            }
            MotionParam mParams = param.GetMotionParam();
            // Layer is written into the MotionParam so InitParam receives the new layer; Play
            // leaves the field as GetMotionParam built it.
            mParams.Layer = layer;
            AnimationNDR.GetAnimationClip(guid, (AnimationClip data) =>
            {
                MotionCore.InitParam(this, mParams);
                MotionPlayer.Play(this, layer, data, finish);
            }, (string err) =>{
                // On a load error the layer taken above is still returned to the caller, with no
                // clip on it.
                if(finish != null)
                {
                    finish(new FinishData()
                    {  
                        Success = false,
                        Error = err
                    });
                }
            });
            return new LayerDatas(layer, this);
        }
        /// <summary>
        /// Same steps as the guid form without loading: new layer, settings, then play, all before
        /// returning.
        /// </summary>
        public LayerAgent PlayWith(AnimationClip clip, AnimationParam param, FinishedDelegate finish = null)
        {
            int layer = AddNewLayer();
            if (param == null)
            {
                param = new AnimationParam();
            }
            MotionParam mParams = param.GetMotionParam();
            mParams.Layer = layer;
            MotionCore.InitParam(this, mParams);
            MotionPlayer.Play(this, layer, clip, finish);
            return new LayerDatas(layer, this);
        }
        public bool SetAnimatorState(bool enable)
        {
            return MotionCore.SetAnimatorState(this, enable);
        }
    }

}
