// Stand-in for the Unity engine, not the engine itself: only the members this project calls.
// Rays test axis-aligned BoxColliders alone.
using System.Linq;

namespace UnityEngine
{
    public struct LayerMask
    {
        public int value { get; set; }

        public static implicit operator int(LayerMask mask) => mask.value;
        public static implicit operator LayerMask(int intVal) => new LayerMask { value = intVal };
    }

    public struct RaycastHit
    {
        public Vector3 point { get; set; }
    }

    public class BoxCollider : Component
    {
        public Vector3 size { get; set; } = new Vector3(1f, 1f, 1f);
    }

    public static class Physics
    {
        /// <summary>
        /// The nearest hit within maxDistance on a collider whose object's layer is in layerMask.
        /// </summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = default;
            Vector3 d = direction.normalized;
            float best = maxDistance;
            bool hit = false;
            foreach (GameObject go in GameObject.scene.Where(g => (layerMask & (1 << g.layer)) != 0))
            {
                foreach (BoxCollider box in go.components.OfType<BoxCollider>())
                {
                    Vector3 min = box.transform.position - box.size * 0.5f;
                    Vector3 max = min + box.size;
                    // Because near starts at 0, a ray whose origin is inside a box hits it at
                    // distance 0 in this stub; Unity reports no hit on a collider the ray starts
                    // inside.
                    float near = 0f, far = best;
                    for (int axis = 0; axis < 3 && near <= far; axis++)
                    {
                        if (System.Math.Abs(d[axis]) < 1e-8f)
                        {
                            if (origin[axis] < min[axis] || origin[axis] > max[axis]) far = -1f;
                            continue;
                        }
                        float t1 = (min[axis] - origin[axis]) / d[axis];
                        float t2 = (max[axis] - origin[axis]) / d[axis];
                        near = System.Math.Max(near, System.Math.Min(t1, t2));
                        far = System.Math.Min(far, System.Math.Max(t1, t2));
                    }
                    if (near > far) continue;
                    best = near;
                    hit = true;
                    hitInfo.point = origin + d * near;
                }
            }
            return hit;
        }
    }
}
