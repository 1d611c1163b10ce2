using System;
using System.Collections.Generic;
using UnityEngine;

namespace OBTAVEL
{
    /// <summary>
    /// Raises OnKeyPressed when a registered key goes down.
    /// </summary>
    public class KeyListener : AgentObject<KeyListener>
    {
        public static event Action<KeyCode> OnKeyPressed;

        static List<KeyCode> keys = new List<KeyCode>();

        /// <summary>
        /// Registers the key and subscribes the handler (a null handler only registers the key).
        /// </summary>
        public static void AddKey(KeyCode key, Action<KeyCode> handler)
        {
            CheckAgent();
            if (!keys.Contains(key))
                keys.Add(key);
            OnKeyPressed += handler;
        }

        void Update()
        {
            for (int i = 0; i < keys.Count; i++)
            {
                if (Input.GetKeyDown(keys[i]) && OnKeyPressed != null)
                    OnKeyPressed(keys[i]);
            }
        }
    }
}
