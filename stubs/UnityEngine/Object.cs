// Stand-in for the Unity engine, not the engine itself: only the members this project calls.
namespace UnityEngine
{
    public class Object
    {
        public string name { get; set; }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T[] GetComponentsInChildren<T>() => gameObject.GetComponentsInChildren<T>();
    }

    public class Behaviour : Component
    {
        public bool enabled { get; set; } = true;
    }

    /// <summary>
    /// Its Update and LateUpdate, private or not, are called by Engine.RunFrame.
    /// </summary>
    public class MonoBehaviour : Behaviour
    {
    }
}
