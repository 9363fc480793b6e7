/*
 * Value-type IK agent over a MotionDatas; the constructor also stores the AvatarIK component of
 * the same object. Each call fetches a sub-agent from IKCore on demand (look-at, ground, or a left
 * or right hand grab), acts on it and returns it, or returns null or false when IKCore gives none.
 * Grab and hand-fit starts report their outcome through finish with the sub-agent's error text,
 * and Stop switches off all four kinds in turn.
 */
using UnityEngine;

namespace DrateRio
{
    public struct IKDatas : IKAgent
    {
        private MotionDatas Datas;
        private AvatarIK AvatarIK;

        public IKDatas(MotionDatas datas)
        {
            Datas = datas;
            // GetComponent result may be null when the object has no AvatarIK.
            AvatarIK = datas.GetComponent<AvatarIK>();
        }
        /// <summary>
        /// 看向某物体
        /// </summary>
        public LookAtIKAgent LookAt(GameObject aim,float weight = 1,float bodyWeight = 1, float headWeight = 1,float eyesWeight = 1,float clampWeight = 0,float clampWeightHead = 0,float clampWeightEyes = 0)
        {
            // aim's position is read once here, so the look target does not move with aim
            // afterwards; LookFollow passes aim itself.
            return LookAt(aim.transform.position, weight, bodyWeight, headWeight, eyesWeight, clampWeight, clampWeightHead, clampWeightEyes);
        }
        /// <summary>
        /// 看向某个坐标
        /// </summary>
        public LookAtIKAgent LookAt(Vector3 pos, float weight = 1, float bodyWeight = 1, float headWeight = 1, float eyesWeight = 1, float clampWeight = 0, float clampWeightHead = 0, float clampWeightEyes = 0)
        {
            LookAtIKAgent agent = IKCore.GetLookAtIKAgent(Datas);
            if (agent == null) return null;
            // Target is set before the weights; a null sub-agent returns null with nothing
            // changed.
            agent.LookAt(pos);
            // Weights default to 1 and clamps to 0, passed in this order to SetLookAtWeight.
            agent.SetLookAtWeight(weight, bodyWeight, headWeight, eyesWeight, clampWeight, clampWeightHead, clampWeightEyes);
            return agent;
        }
        /// <summary>
        /// 视线跟随某个物体（想要关闭，调用LookAt的方法传入weight参数即可）
        /// </summary>
        public LookAtIKAgent LookFollow(GameObject aim, float weight = 1, float bodyWeight = 1, float headWeight = 1, float eyesWeight = 1, float clampWeight = 0, float clampWeightHead = 0, float clampWeightEyes = 0)
        {
            LookAtIKAgent agent = IKCore.GetLookAtIKAgent(Datas);
            if (agent == null) return null;
            // Passes aim itself rather than its position, then applies the same weights as LookAt.
            agent.LookFollow(aim);
            agent.SetLookAtWeight(weight, bodyWeight, headWeight, eyesWeight, clampWeight, clampWeightHead, clampWeightEyes);
            return agent;
        }
        /// <summary>
        /// 停止看向
        /// </summary>
        public bool StopLookIK()
        {
            // false when IKCore gives no look-at agent, else the sub-agent's own result.
            LookAtIKAgent agent = IKCore.GetLookAtIKAgent(Datas);
            if (agent == null) return false;
            return agent.Stop();
        }
        /// <summary>
        /// 开启双脚触底
        /// </summary>
        public GroundIKAgent StartGroundIK()
        {
            GroundIKAgent agent = IKCore.GetGroundIKAgent(Datas);
            if (agent == null) return null;
            agent.Start();
            return agent;
        }
        /// <summary>
        /// 开启双脚触地，并改变检测的Layer（需要调节一些Layer请调用此方法）
        /// </summary>
        public GroundIKAgent StartGroundIK(LayerMask layers)
        {
            GroundIKAgent agent = IKCore.GetGroundIKAgent(Datas);
            if (agent == null) return null;
            // Layers is set before Start, so the mask is in place when ground IK starts;
            // StartGroundIK() without a mask leaves the current Layers.
            agent.Layers = layers;
            agent.Start();
            return agent;
        }
        /// <summary>
        /// 停止双脚触地
        /// </summary>
        public bool StopGroundIK()
        {
            GroundIKAgent agent = IKCore.GetGroundIKAgent(Datas);
            if (agent == null) return false;
            return agent.Stop();
        }
        /// <summary>
        /// 开启左手合并
        /// </summary>
        public GrabIKAgent StartLeftGrabIK(Transform grabPosition, GameObject target, float time = 0.5f, FinishedDelegate finish = null)
        {
            GrabIKAgent agent = IKCore.GetGrabIKAgent(Datas, GrabIK.Type.LeftHand);
            if (agent == null) return null;
            string error;
            // error comes out of Start, so finish gets the sub-agent's message even on success,
            // and the agent is returned whether Start succeeded or not.
            bool result = agent.Start(grabPosition, target, out error, time);
            if (finish != null)
            {
                finish(new FinishData() { Success = result, Error = error });
            }
            return agent;
        }
        /// <summary>
        /// 停止左手合并
        /// </summary>
        public bool StopLeftGrabIK()
        {
            GrabIKAgent agent = IKCore.GetGrabIKAgent(Datas, GrabIK.Type.LeftHand);
            if (agent == null) return false;
            return agent.Stop();
        }
        /// <summary>
        /// 开启将手放最物体的中心位置
        /// </summary>
        public GrabIKAgent StartLeftHandFit(GameObject target, float time = 0.5f, FinishedDelegate finish = null)
        {
            GrabIKAgent agent = IKCore.GetGrabIKAgent(Datas, GrabIK.Type.LeftHand);
            if (agent == null) return null;
            string error;
            // HandFit runs on the same left-hand grab agent as StartLeftGrabIK, which is why
            // StopLeftHandFit only stops that grab.
            bool result = agent.HandFit(target,out error, time);
            if (finish != null)
            {
                finish(new FinishData() { Success = result, Error = error });
            }
            return agent;
        }
        /// <summary>
        /// 停止左手放最物体位置（StopLeftGrabIK）
        /// </summary>
        public bool StopLeftHandFit()
        {
            return StopLeftGrabIK();
        }
        /// <summary>
        ///开启右手合并
        /// </summary>
        public GrabIKAgent StartRightGrabIK(Transform grabPosition, GameObject target, float time = 0.5f, FinishedDelegate finish = null)
        {
            // Mirrors the left-hand grab with GrabIK.Type.RightHand.
            GrabIKAgent agent = IKCore.GetGrabIKAgent(Datas, GrabIK.Type.RightHand);
            if (agent == null) return null;
            string error;
            bool result = agent.Start(grabPosition, target, out error, time);
            if (finish != null)
            {
                finish(new FinishData() { Success = result, Error = error });
            }
            return agent;
        }
        /// <summary>
        /// 停止右手合并
        /// </summary>
        public bool StopRightGrabIK()
        {
            GrabIKAgent agent = IKCore.GetGrabIKAgent(Datas, GrabIK.Type.RightHand);
            if (agent == null) return false;
            return agent.Stop();
        }
        /// <summary>
        /// 开启将手放最物体的中心位置
        /// </summary>
        public GrabIKAgent StartRightHandFit(GameObject target, float time = 0.5f, FinishedDelegate finish = null)
        {
            GrabIKAgent agent = IKCore.GetGrabIKAgent(Datas, GrabIK.Type.RightHand);
            if (agent == null) return null;
            string error;
            bool result = agent.HandFit(target,out error, time);
            if (finish != null)
            {
                finish(new FinishData() { Success = result, Error = error });
            }
            return agent;
        }
        /// <summary>
        /// 停止右手放最物体位置（StopRightGrabIK）
        /// </summary>
        public bool StopRightHandFit()
        {
            return StopRightGrabIK();
        }
        /// <summary>
        /// 关闭所有IK
        /// </summary>
        public bool Stop()
        {
            // Every stop runs whether or not an earlier one found a sub-agent; their results are
            // dropped and true is returned.
            StopLookIK();
            StopGroundIK();
            StopLeftGrabIK();
            StopRightGrabIK();
            return true;
        }
    }
}
