/*
 * Provides one shared ProjectSettingsContainer, loaded from a Resources asset named
 * "ProjectSettings" when the class is first used; if no such asset is found, a new instance
 * holding the field defaults is used. Init can be called again to reload.
 */
using UnityEngine;

namespace OBTAVEL{
    public static class OBTAVELSettings{
        private static ProjectSettingsContainer container;

        static OBTAVELSettings(){
            Init();
        }

        public static ProjectSettingsContainer settings{
            get { return container; }
        }

        public static void Init(){
            container = Resources.Load<ProjectSettingsContainer>("ProjectSettings");

            if (container == null){
                container = ScriptableObject.CreateInstance<ProjectSettingsContainer>();
            }
        }
    }
}
