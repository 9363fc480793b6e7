using UnityEngine;

namespace DrateRio
{
    /// <summary>
    /// Moves one hand to a grab point or an object over a time and keeps it there.
    /// </summary>
    public interface GrabIKAgent
    {
        /// <summary>
        /// The hand moves to grabPosition over time seconds; false with the error when
        /// grabPosition or target is null.
        /// </summary>
        bool Start(Transform grabPosition, GameObject target, out string error, float time);

        /// <summary>
        /// The hand moves to the target's position over time seconds; false with the error when
        /// target is null.
        /// </summary>
        bool HandFit(GameObject target, out string error, float time);

        /// <summary>
        /// 松开手
        /// </summary>
        bool Stop();
    }
}
