// Stand-in for the Unity engine, not the engine itself: only the members this project calls.
// An asset bundle here is plain UTF-8 text, this stand-in's own form:
//   AssetBundle                           first line
//   AnimationClip NAME                    starts a clip; the curve lines below belong to it
//   PATH<TAB>PROPERTY<TAB>t v t v ...     one curve: the path under the animated object ("" for
//                                         itself), the property as in SampleAnimation, its keys
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;

namespace UnityEngine
{
    public class AssetBundle : Object
    {
        readonly List<Object> assets = new List<Object>();

        /// <summary>
        /// Null when the bytes are not a bundle.
        /// </summary>
        public static AssetBundle LoadFromMemory(byte[] binary)
        {
            string[] lines = Encoding.UTF8.GetString(binary).Replace("\r", "").Split('\n');
            if (lines[0] != "AssetBundle") return null;
            AssetBundle bundle = new AssetBundle();
            AnimationClip clip = null;
            foreach (string line in lines.Skip(1))
            {
                string[] fields = line.Split('\t');
                if (line.StartsWith("AnimationClip "))
                {
                    clip = new AnimationClip { name = line.Substring("AnimationClip ".Length) };
                    bundle.assets.Add(clip);
                }
                else if (clip != null && fields.Length == 3)
                {
                    float[] n = fields[2].Split(' ', StringSplitOptions.RemoveEmptyEntries).Select(s => float.Parse(s, CultureInfo.InvariantCulture)).ToArray();
                    Keyframe[] keys = new Keyframe[n.Length / 2];
                    for (int i = 0; i < keys.Length; i++) keys[i] = new Keyframe(n[2 * i], n[2 * i + 1]);
                    clip.SetCurve(fields[0], fields[1].StartsWith("blendShape.") ? typeof(SkinnedMeshRenderer) : typeof(Transform), fields[1], new AnimationCurve(keys));
                }
            }
            return bundle;
        }

        public T[] LoadAllAssets<T>() where T : Object => assets.OfType<T>().ToArray();
    }
}
