using System;
using UnityEngine;

namespace OBTAVEL
{
    /// <summary>
    /// The game pause: stops scaled time and the sounds that do not ignore it.
    /// </summary>
    public static class PauseManager
    {
        public static event Action<bool> OnPause;

        static bool paused;

        public static bool IsPaused()
        {
            return paused;
        }

        public static void SetPause(bool pause = true)
        {
            paused = pause;
            Time.timeScale = pause ? 0f : 1f;
            AudioController.SetGamePause(pause);
            if (OnPause != null)
                OnPause(pause);
        }

        public static void TogglePause()
        {
            SetPause(!paused);
        }
    }
}
