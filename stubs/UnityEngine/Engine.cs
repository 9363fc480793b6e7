// Stand-in for the Unity engine, not the engine itself: the engine's own part of a frame, which
// no script calls, and the frame's clock.
using System.Linq;
using System.Reflection;
using UnityEngine.Networking;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; internal set; }
    }

    public static class Engine
    {
        /// <summary>
        /// Runs one frame: raises the web requests that have finished, calls Update and then
        /// LateUpdate of every enabled MonoBehaviour, and moves the playing AudioSources on.
        /// </summary>
        public static void RunFrame(float deltaTime)
        {
            Time.deltaTime = deltaTime;
            UnityWebRequest.RaiseFinished();
            Call("Update");
            Call("LateUpdate");
            foreach (AudioSource source in Components<AudioSource>()) source.Advance(deltaTime);
        }

        static T[] Components<T>()
        {
            return GameObject.scene.ToArray().SelectMany(go => go.components.OfType<T>()).ToArray();
        }

        static void Call(string message)
        {
            foreach (MonoBehaviour behaviour in Components<MonoBehaviour>())
            {
                if (!behaviour.enabled) continue;
                for (System.Type type = behaviour.GetType(); type != typeof(MonoBehaviour); type = type.BaseType)
                {
                    MethodInfo method = type.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, System.Type.EmptyTypes, null);
                    if (method == null) continue;
                    method.Invoke(behaviour, null);
                    break;
                }
            }
        }
    }
}
