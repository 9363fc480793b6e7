// Stand-in for the Unity engine, not the engine itself: only the members this project calls.
// Curves are linear between keys; SampleAnimation writes localPosition.x|y|z,
// localRotation.x|y|z|w and blendShape.NAME at the paths under the object it is given.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum HumanBodyBones
    {
        Hips, LeftUpperLeg, RightUpperLeg, LeftLowerLeg, RightLowerLeg, LeftFoot, RightFoot,
        Spine, Chest, Neck, Head, LeftShoulder, RightShoulder, LeftUpperArm, RightUpperArm,
        LeftLowerArm, RightLowerArm, LeftHand, RightHand, LeftToes, RightToes, LeftEye, RightEye, Jaw
    }

    public class Animator : Behaviour
    {
        /// <summary>
        /// The transform under the animator named as the bone, or null.
        /// </summary>
        public Transform GetBoneTransform(HumanBodyBones humanBoneId)
        {
            // Finds the bone by matching a descendant GameObject's name to the enum name, for
            // example a child named LeftHand for HumanBodyBones.LeftHand. Unity instead resolves
            // bones through the humanoid avatar's mapping, whatever the objects are named.
            foreach (Transform t in GetComponentsInChildren<Transform>())
            {
                if (t.gameObject.name == humanBoneId.ToString()) return t;
            }
            return null;
        }
    }

    public struct Keyframe
    {
        public float time;
        public float value;

        public Keyframe(float time, float value)
        {
            this.time = time;
            this.value = value;
        }
    }

    public class AnimationCurve
    {
        public Keyframe[] keys { get; set; }

        public AnimationCurve(params Keyframe[] keys)
        {
            this.keys = keys;
        }

        public float Evaluate(float time)
        {
            if (keys.Length == 0) return 0f;
            if (time <= keys[0].time) return keys[0].value;
            for (int i = 1; i < keys.Length; i++)
            {
                if (time <= keys[i].time)
                {
                    Keyframe a = keys[i - 1];
                    Keyframe b = keys[i];
                    return Mathf.Lerp(a.value, b.value, (time - a.time) / (b.time - a.time));
                }
            }
            return keys[keys.Length - 1].value;
        }
    }

    public class AnimationClip : Object
    {
        readonly List<(string path, string property, AnimationCurve curve)> curves = new List<(string, string, AnimationCurve)>();

        public float length { get; private set; }

        public void SetCurve(string relativePath, System.Type type, string propertyName, AnimationCurve curve)
        {
            // The type argument is ignored here, while Unity uses it to bind the curve. A null
            // curve throws on the next line in this stub, whereas Unity removes the curve for that
            // path and property.
            curves.Add((relativePath, propertyName, curve));
            if (curve.keys.Length > 0) length = System.Math.Max(length, curve.keys[curve.keys.Length - 1].time);
        }

        public void SampleAnimation(GameObject go, float time)
        {
            HashSet<Transform> rotated = new HashSet<Transform>();
            foreach (var (path, property, curve) in curves)
            {
                Transform t = path == "" ? go.transform : go.transform.Find(path);
                if (t == null) continue;
                float v = curve.Evaluate(time);
                if (property.StartsWith("blendShape."))
                {
                    SkinnedMeshRenderer smr = t.GetComponent<SkinnedMeshRenderer>();
                    int index = smr == null ? -1 : smr.sharedMesh.GetBlendShapeIndex(property.Substring("blendShape.".Length));
                    if (index >= 0) smr.SetBlendShapeWeight(index, v);
                    continue;
                }
                Vector3 p = t.localPosition;
                Quaternion r = t.localRotation;
                switch (property)
                {
                    case "localPosition.x": p.x = v; break;
                    case "localPosition.y": p.y = v; break;
                    case "localPosition.z": p.z = v; break;
                    case "localRotation.x": r.x = v; break;
                    case "localRotation.y": r.y = v; break;
                    case "localRotation.z": r.z = v; break;
                    case "localRotation.w": r.w = v; break;
                    default: continue;
                }
                t.localPosition = p;
                t.localRotation = r;
                if (property.StartsWith("localRotation.")) rotated.Add(t);
            }
            foreach (Transform t in rotated) t.localRotation = Quaternion.Normalize(t.localRotation);
        }
    }
}
