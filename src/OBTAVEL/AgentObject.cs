using System;
using UnityEngine;

namespace OBTAVEL
{
    
    /// <summary>
    /// Base for per-type singletons: the first instance becomes the static agent and later ones
    /// destroy themselves.
    /// </summary>
    public abstract class AgentObject<T> : MonoBehaviour where T : AgentObject<T>
    {
        /// <summary>
        /// Агент
        /// </summary>
        protected static T agent = null;

        /// <summary>
        /// Сценический агент через создание префаба через имя - избавляет от вызова статического метода
        /// </summary>
        protected void Awake()
        {
            // Destroy(this) removes only the duplicate component, not its GameObject.
            if (agent)
                Destroy(this);
            else
                agent = (T)this;
        }

        /// <summary>
        /// Проверка существует ли агент Ui: если его нет -> создастся дефолтный
        /// </summary>
        protected static void CheckAgent()
        {
            // Есть объект DataAgent ?
            if (!agent)
                // Если нет - создать
                ServiceContainer.AddComponent<T>();
        }

        /// <summary>
        /// Проверка существует ли агент DataAgent: если его нет -> создастся дефолтный или пойдет по префабу
        /// </summary>
        /// <param name="prefab_path">Путь к префабу</param>
        protected static bool CheckAgent(string prefab_path)
        {
            // Есть объект ?
            if (!agent)
            {
                // Загружаем префаб по пути и проверяем наличие
                GameObject prefab = Resources.Load<GameObject>(prefab_path);
                // A missing prefab is logged and false is returned, so callers can tell that no
                // agent was created.
                if (prefab)
                    ServiceContainer.Instantiate(prefab);
                else
                {
                    Debug.LogError(typeof(T).ToString() + ": Prefab not found to path " + prefab_path);
                    return false;
                }
            }
            // Also true when an agent already existed; the prefab is then not loaded.
            return true;
        }

        /// <summary>
        /// Проверка существует ли агент DataAgent: если его нет -> создастся дефолтный или пойдет по префабу
        /// </summary>
        /// <param name="prefab_path">Путь к префабу</param>
        protected static bool CheckUIAgent(string prefab_path, bool add_beginning = false)
        {
            // Есть объект ?
            if (!agent)
            {
                // Загружаем префаб по пути и проверяем наличие
                GameObject prefab = Resources.Load<GameObject>(prefab_path);
                if (prefab)
                    ServiceContainer.InstantiateUI(prefab, add_beginning);
                else
                {
                    Debug.LogError(typeof(T).ToString() + ": Prefab not found to path " + prefab_path);
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Уничтожить целевой объект
        /// </summary>
        /// <param name="obj">Объект</param>
        public static void Destroy(UnityEngine.Object obj)
        {
            Destroy(obj, 0f);
        }

        /// <summary>
        /// Уничтожить целевой объект
        /// </summary>
        /// <param name="obj">Объект</param>
        /// <param name="delay">Время задержки перед уничтожением</param>
        public static void Destroy(UnityEngine.Object obj, float delay = 0f)
        {
            // The service container GameObject is refused so the agents on it are never destroyed
            // this way.
            if (obj is GameObject && ReferenceEquals(obj, ServiceContainer.gameObject))
            {
                Debug.LogError("It is impossible to destroy a service container!");
            }
            else
            {
                UnityEngine.Object.Destroy(obj, delay);
            }
        }
    }

}
