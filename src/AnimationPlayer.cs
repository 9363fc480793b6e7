/*
 * Static entry points that take a GameObject and hand back agents for animation, blend-shape
 * morphing, IK, dynamic bones and motion editing. Each Get method checks its input, gets or adds
 * the shared AnimationDatas through GetAnimationDatas, runs MotionCore.Init on it, then the
 * subsystem's own Init, and wraps the component in a struct agent. Failures reach finish with
 * Success false and return null. The Play and MorpherPlay shortcuts fetch an agent with a callback
 * that forwards only failures, then pass the caller's finish to the agent's play call, so finish
 * is not told of the fetch succeeding.
 */
using DrateRio.Covert;
using UnityEngine;

namespace DrateRio
{
    public static class AnimationPlayer
    {
        /// <summary>
        /// Checks go, then an Animator below it, before GetAnimationDatas, which uses that
        /// Animator; finish gets the first failing check. MotionCore.Init runs on every call,
        /// whether the component is new or reused, and success calls finish with an empty error.
        /// </summary>
        public static AnimationAgent GetAgent(GameObject go, FinishedDelegate finish = null)
        {
            if (go == null)
            {
                if (finish != null)
                {
                    finish(new FinishData()
                    {
                        Success = false,
                        Error = "gameObject is null"
                    });
                }
                return null;
            }
            if (go.GetComponentInChildren<Animator>() == null)
            {
                if (finish != null)
                {
                    finish(new FinishData()
                    {
                        Success = false,
                        Error = "animator is null"
                    });
                }
                return null;
            }
            AnimationDatas datas = go.GetAnimationDatas();
            MotionCore.Init(datas);
            if (finish != null) finish(new FinishData(true, ""));
            return datas;
        }
        /// <summary>
        /// After the agent call, finish gets Success true whatever bool SetAnimatorState returned;
        /// fetch failures reach finish through the callback instead.
        /// </summary>
        [System.Obsolete("此功能废弃不再使用")]
        public static AnimationAgent SetAnimatorState(GameObject go,bool enable,FinishedDelegate finish = null)
        {
            AnimationAgent agent = AnimationPlayer.GetAgent(go, (data) =>
            {
                if (!data.Success)
                {
                    if (finish != null) finish(data);
                }
            });
             if(agent != null)
            {
                agent.SetAnimatorState(enable);
                if (finish != null)
                {
                    finish(new FinishData(true, ""));
                }
            }
            return agent;
        }
        public static AnimationAgent Play(GameObject go,AnimationClip clip,AnimationParam param, FinishedDelegate finish = null)
        {
            // Only failures are forwarded here; on success finish is kept for the agent's Play, so
            // it reports the play result rather than the fetch.
            AnimationAgent agent = GetAgent(go, (data) =>
            {
                if (!data.Success)
                {
                    if (finish != null) finish(data);
                }
            });
            if(agent != null)
            {
                // With a null agent nothing plays and null is returned after finish has heard the
                // failure.
                agent.Play(clip, param, finish);
            }
            return agent;
        }
        /// <summary>
        /// 播动画也就是TPose用的，一般给Excessive赋0
        /// </summary>
        public static AnimationAgent Play(GameObject go, AnimationClip clip, float excessiveTime, FinishedDelegate finish = null)
        {
            // Wraps excessiveTime in a default AnimationParam, so speed 1, looping and the other
            // defaults apply.
            return Play(go, clip, new AnimationParam() { ExcessiveTime = excessiveTime }, finish);
        }
        public static AnimationAgent Play(GameObject go,AnimationClip clip, FinishedDelegate finish = null)
        {
            // Uses an ExcessiveTime of 0, the value the TPose note above recommends.
            return Play(go, clip, 0, finish);
        }
        /// <summary>
        /// The agent comes back before the clip has loaded; finish is called later from the load
        /// callbacks inside AnimationDatas.Play.
        /// </summary>
        public static AnimationAgent Play(GameObject go, string guid, AnimationParam param, FinishedDelegate finish = null)
        {
            AnimationAgent agent = GetAgent(go, (data) => {
                if (!data.Success)
                {
                    if (finish != null) finish(data);
                }
            });
            if (agent != null)
            {
                agent.Play(guid, param, finish);
            }
            return agent;
        }
        /// <summary>
        /// 播动画也就是TPose用的，一般给Excessive赋0
        /// </summary>
        public static AnimationAgent Play(GameObject go, string guid, float excessiveTime, FinishedDelegate finish = null)
        {
            // Same as the clip shortcut, but the clip is loaded by guid first.
            return Play(go, guid, new AnimationParam() { ExcessiveTime = excessiveTime }, finish);
        }
        /// <summary>
        /// Picks the blend-shape mesh, then builds the shared component and runs MotionCore.Init
        /// and MorpherCore.Init on it before returning a MorpherDatas. Every rejected head gives
        /// the same error text, so the message does not tell which check failed.
        /// </summary>
        public static MorpherAgent GetMorpherAgent(GameObject go,GameObject head = null,FinishedDelegate finish = null)
        {
            if (go == null)
            {
                if (finish != null)
                {
                    finish(new FinishData()
                    {
                        Success = false,
                        Error = "gameObject is null"
                    });
                }
                return null;
            }
            if(head == null)
            {
                // With no head given, the first skinned mesh with blend shapes under go is used; a
                // mesh-less renderer is passed over.
                SkinnedMeshRenderer[] smrs = go.GetComponentsInChildren<SkinnedMeshRenderer>();
                foreach (var smr in smrs)
                {
                    if (smr.sharedMesh != null && smr.sharedMesh.blendShapeCount > 0)
                    {
                        head = smr.gameObject;
                        break;
                    }
                }
            }
            // Reached when no SkinnedMeshRenderer under go had a mesh with blend shapes, including
            // when go has none at all.
            if (head == null)
            {
                if (finish != null)
                {
                    finish(new FinishData()
                    {
                        Success = false,
                        Error = "Blend Shapes Not Find"
                    });
                }
                return null;
            }
            // A head passed in must carry its own SkinnedMeshRenderer on that object; one on a
            // child is not looked for.
            SkinnedMeshRenderer smr_ = head.GetComponent<SkinnedMeshRenderer>();
            if(smr_ == null)
            {
                if (finish != null)
                {
                    finish(new FinishData()
                    {
                        Success = false,
                        Error = "Blend Shapes Not Find"
                    });
                }
                return null;
            }
            // A head found by the search above always passes this; it rejects a given head whose
            // mesh has no blend shapes.
            if (smr_.sharedMesh.blendShapeCount == 0)
            {
                if (finish != null)
                {
                    finish(new FinishData()
                    {
                        Success = false,
                        Error = "Blend Shapes Not Find"
                    });
                }
                return null;
            }
            // The component comes from go, not head, so morpher state sits on the AnimationDatas
            // under go's first Animator.
            AnimationDatas datas = go.GetAnimationDatas();
            MotionCore.Init(datas);
            // MorpherCore.Init gets both the component and head; on false, null is returned after
            // MotionCore.Init has already run.
            if(!MorpherCore.Init(datas, head)){
                if (finish != null)
                {
                    finish(new FinishData()
                    {
                        Success = false,
                        Error = "Morpher Init Error"
                    });
                }
                return null;
            }
            MorpherDatas morpherDatas = new MorpherDatas(datas);
            if (finish != null) finish(new FinishData(true,""));
            return morpherDatas;
        }
        /// <summary>
        /// Fetch failures reach finish from GetMorpherAgent; otherwise the agent's audio Play
        /// reports its result.
        /// </summary>
        public static MorpherAgent MorpherPlay(GameObject go,GameObject head,AudioClip clip, FinishedDelegate finish = null)
        {
            MorpherAgent agent = GetMorpherAgent(go, head,(data) => {
                if (!data.Success)
                {
                    if (finish != null) finish(data);
                }
            });
            if (agent != null)
            {
                agent.Play(clip, finish);
            }
            return agent;
        }
        /// <summary>
        /// A null head lets GetMorpherAgent search go for the first mesh with blend shapes.
        /// </summary>
        public static MorpherAgent MorpherPlay(GameObject go, AudioClip clip, FinishedDelegate finish = null)
        {
            return MorpherPlay(go, null, clip, finish);
        }
        /// <summary>
        /// input is a guid or a local file path, sorted out inside MorpherDatas; an input that is
        /// neither fails there.
        /// </summary>
        public static MorpherAgent MorpherPlay(GameObject go, GameObject head, string input, FinishedDelegate finish = null)
        {
            MorpherAgent agent = GetMorpherAgent(go, head, (data) => {
                if (!data.Success)
                {
                    if (finish != null) finish(data);
                }
            });
            if (agent != null)
            {
                agent.Play(input, finish);
            }
            return agent;
        }
        public static MorpherAgent MorpherPlay(GameObject go,string input, FinishedDelegate finish = null)
        {
            return MorpherPlay(go,null,input,finish);
        }
        /// <summary>
        /// Morpher表情动画
        /// </summary>
        public static MorpherAgent MorpherPlay(GameObject go,GameObject head, BlendShapeKey key, float value = 100,float time = 1, FinishedDelegate finish = null)
        {
            // value and time default to 100 and 1 and go unchanged to the agent's blend-shape
            // Play.
            MorpherAgent agent = GetMorpherAgent(go, head, (data) => {
                if (!data.Success)
                {
                    if (finish != null) finish(data);
                }
            });
            if (agent != null)
            {
                agent.Play(key, value, time, finish);
            }
            return agent;
        }
        /// <summary>
        /// Morpher表情动画
        /// </summary>
        public static MorpherAgent MorpherPlay(GameObject go, BlendShapeKey key,float value = 100,float time = 1, FinishedDelegate finish = null)
        {
            return MorpherPlay(go, null, key, value, time, finish);
        }
        /// <summary>
        /// Morpher肌肉组动画
        /// </summary>
        public static MorpherAgent MorpherPlay(GameObject go, GameObject head, AnimationClip clip, FinishedDelegate finish = null)
        {
            // The clip plays through MorpherDatas, which replaces any mask with arm, shoulder and
            // spine parts.
            MorpherAgent agent = GetMorpherAgent(go, head, (data) => {
                if (!data.Success)
                {
                    if (finish != null) finish(data);
                }
            });
            if (agent != null)
            {
                agent.Play(clip, finish);
            }
            return agent;
        }
        /// <summary>
        /// Morpher肌肉组动画
        /// </summary>
        public static MorpherAgent MorpherPlay(GameObject go, AnimationClip clip, FinishedDelegate finish = null)
        {
            return MorpherPlay(go, null, clip,finish);
        }
        /// <summary>
        /// AssetType.AnimationClip loads input as an animation with default settings; any other
        /// type loads it as audio.
        /// </summary>
        public static MorpherAgent MorpherPlay(GameObject go, GameObject head, string input,AssetType assetType, FinishedDelegate finish = null)
        {
            MorpherAgent agent = GetMorpherAgent(go, head, (data) => {
                if (!data.Success)
                {
                    if (finish != null) finish(data);
                }
            });
            if (agent != null)
            {
                agent.Play(input, assetType,finish);
            }
            return agent;
        }
        public static MorpherAgent MorpherPlay(GameObject go, string input, AssetType assetType, FinishedDelegate finish = null)
        {
            return MorpherPlay(go, null, input, assetType, finish);
        }
        /// <summary>
        /// Same steps as GetMorpherAgent with IKCore.Init in place of the morpher setup; the
        /// returned IKDatas reads AvatarIK from the component's object when built.
        /// </summary>
        public static IKAgent GetIKAgent(GameObject go,FinishedDelegate finish = null)
        {
            if (go == null)
            {
                if (finish != null)
                {
                    finish(new FinishData()
                    {
                        Success = false,
                        Error = "gameObject is null"
                    });
                }
                return null;
            }
            MotionDatas datas = go.GetAnimationDatas();
            MotionCore.Init(datas);
            if (!IKCore.Init(datas))
            {
                if (finish != null)
                {
                    finish(new FinishData()
                    {
                        Success = false,
                        Error = "IK Init Error"
                    });
                }
                return null;
            }
            IKDatas ikDatas = new IKDatas(datas);
            if (finish != null) finish(new FinishData(true, ""));
            return ikDatas;
        }
        /// <summary>
        /// Follows the GetIKAgent steps, with DynamicBoneCore.Init deciding success.
        /// </summary>
        public static DynamicBoneAgent GetDynamicBoneAgent(GameObject go, FinishedDelegate finish = null)
        {
            if (go == null)
            {
                if (finish != null)
                {
                    finish(new FinishData()
                    {
                        Success = false,
                        Error = "gameObject is null"
                    });
                }
                return null;
            }
            MotionDatas datas = go.GetAnimationDatas();
            MotionCore.Init(datas);
            if (!DynamicBoneCore.Init(datas))
            {
                if (finish != null)
                {
                    finish(new FinishData()
                    {
                        Success = false,
                        Error = "DynamicBone Init Error"
                    });
                }
                return null;
            }
            DynamicBoneAgent agent = new DynamicBoneDatas(datas);
            if (finish != null) finish(new FinishData(true, ""));
            return agent;
        }
        /// <summary>
        /// Follows the GetIKAgent steps, with MotionEditorCore.Init deciding success.
        /// </summary>
        public static MotionEditAgent GetMotionEditAgent(GameObject go, FinishedDelegate finish = null)
        {
            if (go == null)
            {
                if (finish != null)
                {
                    finish(new FinishData()
                    {
                        Success = false,
                        Error = "gameObject is null"
                    });
                }
                return null;
            }
            MotionDatas datas = go.GetAnimationDatas();
            MotionCore.Init(datas);
            if (!MotionEditorCore.Init(datas))
            {
                if (finish != null)
                {
                    finish(new FinishData()
                    {
                        Success = false,
                        Error = "MotionEditor Init Error"
                    });
                }
                return null;
            }
            MotionEditDatas meDatas = new MotionEditDatas(datas);
            if (finish != null) finish(new FinishData(true, ""));
            return meDatas;
        }
        /// <summary>
        /// The Obsolete message points callers to the motion-edit agent; the call goes straight to
        /// Helper.BoneHelper on root with no component setup.
        /// </summary>
        [System.Obsolete("请通过GetMotionEditorAgent获取MotionEditorAgent使用此功能")]
        public static void SetBonePosition(GameObject root, BoneType type, Vector3 pos)
        {
            Helper.BoneHelper.SetBonePosition(root, type, pos);
        }
        [System.Obsolete("请通过GetMotionEditorAgent获取MotionEditorAgent使用此功能")]
        public static void SetBoneRotation(GameObject root, BoneType type, Quaternion qua)
        {
            Helper.BoneHelper.SetBoneRotation(root, type, qua);
        }
        /// <summary>
        /// Reads go straight through Helper.BoneHelper, without creating or initialising
        /// AnimationDatas.
        /// </summary>
        public static Vector3 GetBonePosition(GameObject root, BoneType type)
        {
            return Helper.BoneHelper.GetBonePosition(root, type);
        }
        public static Quaternion GetBoneRotation(GameObject root, BoneType type)
        {
            return Helper.BoneHelper.GetBoneRotation(root, type);
        }
    }
}
