// What most scene files hold: the main camera, and a UI canvas with its event system.
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Example
{
    public static class SceneParts
    {
        /// <summary>The main camera: orthographic, size 5, at (0, 0, z).</summary>
        public static GameObject Camera(float z = -10)
        {
            var camera = new GameObject("Main Camera") { tag = "MainCamera" };
            camera.AddComponent<Camera>().orthographicSize = 5;
            camera.transform.position = new Vector3(0, 0, z);
            return camera;
        }

        /// <summary>A canvas that takes clicks, with the scene's event system.</summary>
        public static GameObject Canvas()
        {
            new GameObject("EventSystem").AddComponent<EventSystem>();
            var canvas = new GameObject("Canvas", typeof(RectTransform));
            canvas.AddComponent<Canvas>();
            canvas.AddComponent<GraphicRaycaster>();
            return canvas;
        }
    }
}
