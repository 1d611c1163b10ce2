using System;
using UnityEngine;

namespace OBTAVEL{
    /// <summary>
    /// Forwards to OBTAVELSettings and returns the same container.
    /// </summary>
    [Obsolete("Use OBTAVELSettings class.")]
    public static class ProjectSettingsManager{
        public static ProjectSettingsContainer settings{
            get { return OBTAVELSettings.settings; }
        }
    }
}
