using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The engine's scene is one for the whole run, so tests take their turns.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace DrateRio.Tests
{
    /// <summary>
    /// The host's part: a humanoid made of GameObjects named after the bones, clips, resource
    /// files and frames.
    /// </summary>
    static class Scene
    {
        // bone, its parent ("" for the root), local position
        static readonly (string bone, string parent, float x, float y, float z)[] Bones =
        {
            ("Hips", "", 0, 1, 0), ("Spine", "Hips", 0, 0.2f, 0), ("Chest", "Spine", 0, 0.2f, 0),
            ("Neck", "Chest", 0, 0.2f, 0), ("Head", "Neck", 0, 0.1f, 0),
            ("LeftEye", "Head", -0.03f, 0.05f, 0.08f), ("RightEye", "Head", 0.03f, 0.05f, 0.08f),
            ("LeftShoulder", "Chest", -0.1f, 0.15f, 0), ("LeftUpperArm", "LeftShoulder", -0.1f, 0, 0),
            ("LeftLowerArm", "LeftUpperArm", -0.3f, 0, 0), ("LeftHand", "LeftLowerArm", -0.25f, 0, 0),
            ("RightShoulder", "Chest", 0.1f, 0.15f, 0), ("RightUpperArm", "RightShoulder", 0.1f, 0, 0),
            ("RightLowerArm", "RightUpperArm", 0.3f, 0, 0), ("RightHand", "RightLowerArm", 0.25f, 0, 0),
            ("LeftUpperLeg", "Hips", -0.1f, 0, 0), ("LeftLowerLeg", "LeftUpperLeg", 0, -0.45f, 0), ("LeftFoot", "LeftLowerLeg", 0, -0.45f, 0),
            ("RightUpperLeg", "Hips", 0.1f, 0, 0), ("RightLowerLeg", "RightUpperLeg", 0, -0.45f, 0), ("RightFoot", "RightLowerLeg", 0, -0.45f, 0),
        };

        public const string LeftHandPath = "Hips/Spine/Chest/LeftShoulder/LeftUpperArm/LeftLowerArm/LeftHand";

        public static GameObject Humanoid()
        {
            GameObject root = new GameObject("Avatar");
            root.AddComponent<Animator>();
            foreach (var b in Bones)
            {
                GameObject go = new GameObject(b.bone);
                go.transform.parent = b.parent == "" ? root.transform : Bone(root, Enum.Parse<HumanBodyBones>(b.parent));
                go.transform.localPosition = new Vector3(b.x, b.y, b.z);
            }
            return root;
        }

        public static Transform Bone(GameObject avatar, HumanBodyBones bone)
        {
            return avatar.GetComponent<Animator>().GetBoneTransform(bone);
        }

        public static GameObject Child(GameObject parent, string name, Vector3 localPosition)
        {
            GameObject go = new GameObject(name);
            go.transform.parent = parent.transform;
            go.transform.localPosition = localPosition;
            return go;
        }

        /// <summary>
        /// A clip of one curve, its keys given as time, value, time, value...
        /// </summary>
        public static AnimationClip Clip(string path, string property, params float[] keys)
        {
            AnimationClip clip = new AnimationClip { name = property };
            clip.SetCurve(path, typeof(Transform), property, new AnimationCurve(Enumerable.Range(0, keys.Length / 2).Select(i => new Keyframe(keys[2 * i], keys[2 * i + 1])).ToArray()));
            return clip;
        }

        public static void Near(Vector3 expected, Vector3 actual)
        {
            Assert.True(Vector3.Distance(expected, actual) < 1e-3f, "expected " + expected + ", was " + actual);
        }

        public static void Frames(int count, float deltaTime = 0.1f)
        {
            for (int i = 0; i < count; i++) Engine.RunFrame(deltaTime);
        }

        /// <summary>
        /// A new folder for resource files, which is also where AnimationNDR looks.
        /// </summary>
        public static string NdrDir()
        {
            string dir = Path.Combine(Path.GetTempPath(), "draterio-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            AnimationNDR.BaseUrl = new Uri(dir + "/").AbsoluteUri;
            return dir;
        }

        /// <summary>
        /// Writes a bundle in the stand-in's text form holding one clip of one curve.
        /// </summary>
        public static void Bundle(string file, string path, string property, string keys)
        {
            File.WriteAllText(file, "AssetBundle\nAnimationClip clip\n" + path + "\t" + property + "\t" + keys + "\n");
        }

        /// <summary>
        /// Writes a 16-bit PCM mono WAV.
        /// </summary>
        public static void Wav(string file, float[] samples, int frequency)
        {
            using (BinaryWriter w = new BinaryWriter(File.Create(file)))
            {
                w.Write("RIFF".ToCharArray()); w.Write(36 + samples.Length * 2); w.Write("WAVEfmt ".ToCharArray());
                w.Write(16); w.Write((short)1); w.Write((short)1); w.Write(frequency); w.Write(frequency * 2); w.Write((short)2); w.Write((short)16);
                w.Write("data".ToCharArray()); w.Write(samples.Length * 2);
                foreach (float s in samples) w.Write((short)(s * 32767));
            }
        }
    }
}
