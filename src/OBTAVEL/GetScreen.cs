using UnityEngine;

namespace OBTAVEL
{
    /// <summary>
    /// Screen edges in world units, seen through the main camera.
    /// </summary>
    public static class GetScreen
    {
        public static float left
        {
            get { return Camera.main.ScreenToWorldPoint(Vector3.zero).x; }
        }
    }
}
