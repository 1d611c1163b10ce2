using DG.Tweening;
using UnityEngine;

namespace OBTAVEL_Tutorials
{
    /// <summary>
    /// A drag gesture for the tutorial hand: a route walked in a duration, repeated loops times
    /// (-1: endless).
    /// </summary>
    public class Drag
    {
        readonly Vector3[] route;
        readonly float duration;
        readonly PathType pathType;
        readonly PathMode pathMode;
        int loops = 1;

        public Drag(Vector3[] route, float duration, PathType pathType = PathType.Linear, PathMode pathMode = PathMode.Full3D)
        {
            this.route = route;
            this.duration = duration;
            this.pathType = pathType;
            this.pathMode = pathMode;
        }

        public Drag SetLoops(int loops)
        {
            this.loops = loops;
            return this;
        }

        internal Tween Perform(Transform hand)
        {
            hand.position = route[0];
            return hand.DOPath(route, duration, pathType, pathMode).SetLoops(loops);
        }
    }
}
