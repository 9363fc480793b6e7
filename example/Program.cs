/*
 * Builds a five-bone chain under an object with an Animator, makes a one-second clip that tilts
 * the head, plays it once at double speed through AnimationPlayer, then steps the engine by hand
 * and prints the head's rotation. The exit code tells whether the finished callback ran.
 */
using System;
using DrateRio;
using UnityEngine;

// The engine's part, done by hand: a small humanoid, a clip made in code, frames run one by one.
GameObject avatar = new GameObject("Avatar");
avatar.AddComponent<Animator>();
Transform parent = avatar.transform;
foreach (string bone in new[] { "Hips", "Spine", "Chest", "Neck", "Head" })
{
    GameObject go = new GameObject(bone);
    go.transform.parent = parent;
    // Hips sits 1 above the avatar and each later bone 0.2 above its parent, so Head ends at
    // height 1.8.
    go.transform.localPosition = new Vector3(0f, parent == avatar.transform ? 1f : 0.2f, 0f);
    parent = go.transform;
}

AnimationClip nod = new AnimationClip { name = "nod" };
nod.SetCurve("Hips/Spine/Chest/Neck/Head", typeof(Transform), "localRotation.x", new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(1f, 0.38f)));
nod.SetCurve("Hips/Spine/Chest/Neck/Head", typeof(Transform), "localRotation.w", new AnimationCurve(new Keyframe(0f, 1f), new Keyframe(1f, 0.92f)));

bool done = false;
AnimationAgent agent = AnimationPlayer.Play(avatar, nod, new AnimationParam { Loop = false, Speed = 2f, PlayOnceCallback = p => Console.Write($"progress {p:F2}  ") }, data =>
{
    Console.WriteLine($"finished: success={data.Success} error=\"{data.Error}\"");
    done = true;
});
Console.WriteLine(agent == null ? "no agent" : "playing " + nod.name + " on layer 0");
Transform head = avatar.GetComponent<Animator>().GetBoneTransform(HumanBodyBones.Head);
// At most eight 0.1-second steps give 0.8 seconds of engine time; the loop ends early once the
// callback sets done.
for (int frame = 1; frame <= 8 && !done; frame++)
{
    Engine.RunFrame(0.1f);
    Console.WriteLine($"frame {frame}: head rotation {head.localRotation}");
}
return done ? 0 : 1;
