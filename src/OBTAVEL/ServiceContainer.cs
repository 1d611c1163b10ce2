using System.Collections;
using UnityEngine;

namespace OBTAVEL
{
    /// <summary>
    /// One object kept across scenes that hosts the agents, their coroutines and a shared
    /// full-screen canvas. It is created on first use.
    /// </summary>
    public static class ServiceContainer
    {
        static GameObject container;
        static RectTransform canvas_tran;
        static Runner runner;

        /// <summary>
        /// Runs the coroutines of the static services.
        /// </summary>
        class Runner : MonoBehaviour
        {
        }

        public static GameObject gameObject
        {
            get
            {
                Init();
                return container;
            }
        }

        public static RectTransform canvas
        {
            get
            {
                Init();
                return canvas_tran;
            }
        }

        static void Init()
        {
            if (container)
                return;

            container = new GameObject("ServiceContainer");
            Object.DontDestroyOnLoad(container);
            runner = container.AddComponent<Runner>();
            container.AddComponent<ApplicationEventAgent>();

            GameObject canvas_obj = new GameObject("ServiceCanvas");
            canvas_tran = canvas_obj.AddComponent<RectTransform>();
            canvas_tran.SetParent(container.transform, false);
            canvas_obj.AddComponent<Canvas>();
        }

        public static T AddComponent<T>() where T : Component
        {
            return gameObject.AddComponent<T>();
        }

        public static GameObject Instantiate(GameObject prefab)
        {
            GameObject obj = Object.Instantiate(prefab);
            obj.transform.SetParent(gameObject.transform, false);
            return obj;
        }

        /// <summary>
        /// Puts the instance on the shared canvas; add_beginning places it under the others.
        /// </summary>
        public static GameObject InstantiateUI(GameObject prefab, bool add_beginning = false)
        {
            GameObject obj = Object.Instantiate(prefab);
            obj.transform.SetParent(canvas, false);
            if (add_beginning)
                obj.transform.SetAsFirstSibling();
            return obj;
        }

        internal static Coroutine StartCoroutine(IEnumerator routine)
        {
            Init();
            return runner.StartCoroutine(routine);
        }
    }
}
