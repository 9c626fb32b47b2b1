using System.Collections.Generic;
using UnityEngine;

namespace Lorvatia.Configuration
{
    /// <summary>
    /// Base for per-module configuration assets.
    /// </summary>
    public abstract class ModuleConfiguration : ScriptableObject
    {
        /// <summary>
        /// Most modules have constant rounds based on difficulty. If this function is called where the base configuration is based on the difficulty, just returns the default round configurations.
        /// </summary>
        public abstract List<ModuleRoundConfiguration> GetBaseRoundConfigurations();

        /// <summary>
        /// -1 until an index has been assigned.
        /// </summary>
        public int moduleIndex = -1;

        [SerializeField]
        protected float randomAngleDegrees = 4f;

        /// <summary>
        /// Angle in degrees, default 4.
        /// </summary>
        public float GetRandomAngleDegrees()
        {
            return randomAngleDegrees;
        }
    }
}
