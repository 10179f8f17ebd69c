using UnityEngine;

namespace Jam.Config
{
    public static class ConfigAPI
    {
        private static GlobalConfig s_GlobalConfig;

        /// <summary>
        /// Null until some ConfigInitialize wakes.
        /// </summary>
        public static GlobalConfig Global => s_GlobalConfig;

        /// <summary>
        /// Runs on each load, before the first scene wakes, so a value from an earlier play session
        /// never survives when domain reload is off.
        /// </summary>
        [RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.SubsystemRegistration)]
        public static void Initialize()
        {
            s_GlobalConfig = null;
        }

        public static void InitializeGlobalConfig(GlobalConfig config)
        {
            s_GlobalConfig = config;
        }
    }
}
