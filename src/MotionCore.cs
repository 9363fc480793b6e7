/*
 * Keeps per-layer play state on a MotionDatas and advances it each frame. Update moves each
 * playing layer's time, wraps or ends it, reports progress and the finish, and samples the clip
 * onto the character. Layers are visited by index, so a later layer's sample overwrites what
 * earlier ones wrote, except where Sample's mask or fade puts back the earlier pose. Control calls
 * go through GetLayer, which returns null for a bad index, so they then do nothing or return
 * false.
 */
using System.Collections.Generic;
using DrateRio.Covert;
using UnityEngine;

namespace DrateRio
{
    /// <summary>
    /// Body animation on the layers of a MotionDatas: settings, control and, each frame, time and
    /// sampling, the layers in order so a higher one lies over the lower.
    /// </summary>
    internal static class MotionCore
    {
        /// <summary>
        /// Safe to repeat: finds the Animator and makes the base layer once.
        /// </summary>
        internal static void Init(MotionDatas datas)
        {
            // An Animator already set is kept; otherwise the one on the same object is taken,
            // which may be null.
            if (datas.Animator == null) datas.Animator = datas.GetComponent<Animator>();
            // The base layer is added only when the list is empty, so a repeated Init leaves the
            // layers as they are.
            if (datas.Layers.Count == 0) datas.AddNewLayer();
        }

        internal static MotionLayer GetLayer(MotionDatas datas, int layer)
        {
            return layer >= 0 && layer < datas.Layers.Count ? datas.Layers[layer] : null;
        }

        internal static void InitParam(MotionDatas datas, MotionParam param)
        {
            MotionLayer layer = GetLayer(datas, param.Layer);
            // The whole param object is replaced, so settings made earlier on that layer no longer
            // apply.
            if (layer != null) layer.Param = param;
        }

        internal static void SetParam(MotionDatas datas, int layer, ParamType type, object value)
        {
            MotionLayer l = GetLayer(datas, layer);
            if (l == null) return;
            MotionParam p = l.Param;
            switch (type)
            {
                // Each value is unboxed to its exact type; a boxed double given for Speed throws
                // InvalidCastException.
                case ParamType.Speed: p.Speed = (float)value; break;
                case ParamType.Loop: p.Loop = (bool)value; break;
                case ParamType.Reverse: p.Reverse = (bool)value; break;
                case ParamType.Skeleton: p.Skeleton = (Skeleton)value; break;
                case ParamType.PlayOnceCallback: p.PlayOnceCallback = (ProgressDelegate)value; break;
                // Begin and End set the play range, where a negative value means the clip's own
                // start or end.
                case ParamType.Begin: p.StartTime = (float)value; break;
                case ParamType.End: p.EndTime = (float)value; break;
            }
        }

        internal static bool SetAllParam(MotionDatas datas, ParamType type, object value)
        {
            for (int i = 0; i < datas.Layers.Count; i++) SetParam(datas, i, type, value);
            return true;
        }

        internal static bool PauseAll(MotionDatas datas)
        {
            for (int i = 0; i < datas.Layers.Count; i++) Pause(datas, i);
            return true;
        }

        internal static bool ResumeAll(MotionDatas datas)
        {
            for (int i = 0; i < datas.Layers.Count; i++) Resume(datas, i);
            return true;
        }

        internal static bool StopAll(MotionDatas datas)
        {
            for (int i = 0; i < datas.Layers.Count; i++) Stop(datas, i);
            return true;
        }

        internal static bool Pause(MotionDatas datas, int layer)
        {
            MotionLayer l = GetLayer(datas, layer);
            if (l == null) return false;
            // A paused layer still samples each frame, holding its pose at the current time.
            l.Paused = true;
            return true;
        }

        internal static bool Resume(MotionDatas datas, int layer)
        {
            MotionLayer l = GetLayer(datas, layer);
            if (l == null) return false;
            l.Paused = false;
            return true;
        }

        /// <summary>
        /// The layer keeps its pose; a play not yet at its end reports failure.
        /// </summary>
        internal static bool Stop(MotionDatas datas, int layer)
        {
            MotionLayer l = GetLayer(datas, layer);
            if (l == null) return false;
            l.Playing = false;
            // Report clears Finish, so stopping a layer that has already finished calls nothing.
            Report(l, false, "动画被停止");
            return true;
        }

        internal static void SetCurrentTime(MotionDatas datas, int layer, float time)
        {
            MotionLayer l = GetLayer(datas, layer);
            // The time is not clamped; the next Update wraps or clamps it only if it lies past the
            // end in the play direction.
            if (l != null) l.Time = time;
        }

        internal static float GetCurrentTime(MotionDatas datas, int layer)
        {
            MotionLayer l = GetLayer(datas, layer);
            return l == null ? 0f : l.Time;
        }

        internal static AnimationClip GetAnimationClip(MotionDatas datas, int layer)
        {
            MotionLayer l = GetLayer(datas, layer);
            return l == null ? null : l.Clip;
        }

        internal static bool SetAnimatorState(MotionDatas datas, bool enable)
        {
            if (datas.Animator == null) return false;
            datas.Animator.enabled = enable;
            return true;
        }

        internal static float StartOf(MotionLayer l)
        {
            return l.Param.StartTime < 0f ? 0f : l.Param.StartTime;
        }

        internal static float EndOf(MotionLayer l)
        {
            // A negative EndTime means the clip's length: EndTime -1 on a 2-second clip gives 2.
            return l.Param.EndTime < 0f ? l.Clip.length : l.Param.EndTime;
        }

        /// <summary>
        /// Tells the layer's finish once and forgets it.
        /// </summary>
        internal static void Report(MotionLayer l, bool success, string error)
        {
            FinishedDelegate finish = l.Finish;
            // Finish is cleared before the call, so a callback that stops or replays the layer
            // cannot get this finish a second time.
            l.Finish = null;
            if (finish != null) finish(new FinishData(success, error));
        }

        /// <summary>
        /// One frame: time runs by Speed, backwards when Reverse, inside the layer's range; Loop
        /// wraps it, else the end is reported and, when IsStopWhenFinish, the layer stops there.
        /// </summary>
        internal static void Update(MotionDatas datas)
        {
            for (int i = 0; i < datas.Layers.Count; i++)
            {
                MotionLayer l = datas.Layers[i];
                if (!l.Playing) continue;
                MotionParam p = l.Param;
                float start = StartOf(l);
                float end = EndOf(l);
                bool ended = false;
                if (!l.Paused)
                {
                    // With deltaTime 0.1 and Speed 2, time moves by 0.2, or by -0.2 when Reverse
                    // is set.
                    l.Time += Time.deltaTime * p.Speed * (p.Reverse ? -1f : 1f);
                    l.FadeTime += Time.deltaTime;
                    bool outside = p.Reverse ? l.Time <= start : l.Time >= end;
                    // Looping needs a range longer than zero; a zero-length range ends the play
                    // like a non-looping one.
                    if (outside && p.Loop && end > start)
                    {
                        // Start 0.5, end 2 and time 2.3 give 0.5 + Repeat(1.8, 1.5) = 0.8.
                        l.Time = start + Mathf.Repeat(l.Time - start, end - start);
                    }
                    else if (outside)
                    {
                        l.Time = p.Reverse ? start : end;
                        ended = true;
                    }
                    if (p.PlayOnceCallback != null)
                    {
                        // Progress counts from the end when Reverse is set. For range 0..2 at time
                        // 0.5 it gives 0.25 forward and 0.75 backward; a zero-length range reports
                        // 1.
                        p.PlayOnceCallback(end > start ? (p.Reverse ? end - l.Time : l.Time - start) / (end - start) : 1f);
                    }
                }
                Sample(datas, l);
                if (ended)
                {
                    // Without IsStopWhenFinish the layer keeps playing at the end. Each later
                    // frame ends again and reports progress 1, but Finish is already null, so no
                    // further finish is reported.
                    if (p.IsStopWhenFinish) l.Playing = false;
                    Report(l, true, "");
                }
            }
        }

        /// <summary>
        /// Writes the clip at the layer's time, then puts back the bones outside its mask and,
        /// while it fades in, blends the rest from the pose they had.
        /// </summary>
        static void Sample(MotionDatas datas, MotionLayer l)
        {
            List<SkeletonPart> parts = l.Param.Skeleton == null ? null : l.Param.Skeleton.Parts;
            bool masked = parts != null && parts.Count > 0;
            // ExcessiveTime 0.5 and FadeTime 0.1 give weight 0.2; an ExcessiveTime of 0 or less
            // means full weight at once.
            float weight = l.Param.ExcessiveTime > 0f ? Mathf.Clamp01(l.FadeTime / l.Param.ExcessiveTime) : 1f;
            if (!masked && weight >= 1f)
            {
                l.Clip.SampleAnimation(datas.gameObject, l.Time);
                return;
            }
            // The snapshot covers the root and every transform below it and is taken before
            // sampling, so it holds what earlier layers or frames left.
            Transform[] bones = datas.GetComponentsInChildren<Transform>();
            Vector3[] positions = new Vector3[bones.Length];
            Quaternion[] rotations = new Quaternion[bones.Length];
            for (int i = 0; i < bones.Length; i++)
            {
                positions[i] = bones[i].localPosition;
                rotations[i] = bones[i].localRotation;
            }
            l.Clip.SampleAnimation(datas.gameObject, l.Time);
            HashSet<Transform> driven = new HashSet<Transform>();
            if (masked)
            {
                // A part whose bone the Animator lacks adds null, which matches no transform.
                foreach (SkeletonPart part in parts) driven.Add(datas.Animator.GetBoneTransform(part.ToHumanBodyBones()));
            }
            for (int i = 0; i < bones.Length; i++)
            {
                // Outside the mask the weight is 0, so those bones, non-humanoid ones included,
                // get their snapshot back.
                float w = !masked || driven.Contains(bones[i]) ? weight : 0f;
                bones[i].localPosition = Vector3.Lerp(positions[i], bones[i].localPosition, w);
                bones[i].localRotation = Quaternion.Slerp(rotations[i], bones[i].localRotation, w);
            }
        }
    }
}
