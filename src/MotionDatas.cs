using System.Collections.Generic;
using UnityEngine;

namespace DrateRio
{
    /// <summary>
    /// The component on the character's Animator that holds what every core works on; each frame
    /// it hands to the cores: layers are sampled in Update, face and bone edits follow in
    /// LateUpdate.
    /// </summary>
    public class MotionDatas : MonoBehaviour
    {
        /// <summary>
        /// Per layer, the latest guid request still loading; a load plays only while it is the
        /// latest of its layer.
        /// </summary>
        internal readonly Dictionary<int, object> ReadingGUID = new Dictionary<int, object>();
        internal Animator Animator;
        internal readonly List<MotionLayer> Layers = new List<MotionLayer>();

        internal int MorpherLayerIndex = -1;
        internal SkinnedMeshRenderer Head;
        internal AudioSource Audio;
        internal readonly List<BlendShapeTween> Tweens = new List<BlendShapeTween>();
        internal bool LipSyncing;

        internal readonly List<DynamicBone.DynamicBoneAgent> DynamicBones = new List<DynamicBone.DynamicBoneAgent>();

        internal bool Editing;
        internal bool EditPaused;
        internal readonly Dictionary<BoneType, Vector3> EditPositions = new Dictionary<BoneType, Vector3>();
        internal readonly Dictionary<BoneType, Quaternion> EditRotations = new Dictionary<BoneType, Quaternion>();

        /// <summary>
        /// Adds a layer above the others and returns its index; 0 is the base.
        /// </summary>
        internal int AddNewLayer()
        {
            Layers.Add(new MotionLayer());
            return Layers.Count - 1;
        }

        void Update()
        {
            MotionCore.Update(this);
        }

        void LateUpdate()
        {
            MorpherCore.LateUpdate(this);
            MotionEditorCore.LateUpdate(this);
        }
    }
}
