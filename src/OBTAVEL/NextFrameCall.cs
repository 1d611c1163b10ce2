using System;
using System.Collections.Generic;
using UnityEngine;

namespace OBTAVEL
{
    /// <summary>
    /// Runs actions in the next frame, on the service container.
    /// </summary>
    public class NextFrameCall : AgentObject<NextFrameCall>
    {
        List<Action> calls = new List<Action>();

        public static void Add(Action action)
        {
            CheckAgent();
            agent.calls.Add(action);
        }

        /// <summary>
        /// Writes PlayerPrefs to disk in the next frame, once however often it is asked.
        /// </summary>
        public static void SavePrefs()
        {
            Action save = PlayerPrefs.Save;
            CheckAgent();
            if (!agent.calls.Contains(save))
                agent.calls.Add(save);
        }

        void Update()
        {
            // Actions added while these run wait for the frame after.
            List<Action> current = calls;
            calls = new List<Action>();
            for (int i = 0; i < current.Count; i++)
            {
                current[i]();
            }
        }
    }
}
