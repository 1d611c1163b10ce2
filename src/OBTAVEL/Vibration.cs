using UnityEngine;

namespace OBTAVEL
{
    /// <summary>
    /// Device vibration, switched on or off by the player; the choice is kept in PlayerPrefs.
    /// </summary>
    public static class Vibration
    {
        const string enabled_pref = "VibrationEnabled";

        public static bool IsEnabled()
        {
            return PlayerPrefs.GetInt(enabled_pref, 1) == 1;
        }

        public static void SetEnabled(bool param, bool save)
        {
            PlayerPrefs.SetInt(enabled_pref, param ? 1 : 0);
            if (save)
                NextFrameCall.SavePrefs();
        }

        /// <summary>
        /// The device gives its own short vibration; milliseconds is the length asked for.
        /// </summary>
        public static void Vibrate(long milliseconds)
        {
            if (IsEnabled())
                Handheld.Vibrate();
        }
    }
}
