using UnityEngine;
using System.Collections.Generic;

using Lorvatia.Configuration;

namespace Lorvatia.Configuration
{
    /// <summary>
    /// Stores general scene configuration
    /// </summary>
    [CreateAssetMenu(menuName = "App1/Module1Configuration")]
    public class Module1Configuration : ModuleConfiguration
    {
        /// <summary>
        /// Returned as the module's base round configurations.
        /// </summary>
        [SerializeField]
        protected List<ModuleRoundConfiguration> roundConfigurations = new List<ModuleRoundConfiguration>();

        /// <summary>
        /// Card pool for task generation. Its order matters: a task index of 1 means the first
        /// entry of this list.
        /// </summary>
        [SerializeField]
        protected List<DragCardConfiguration> possibleGameCards = new List<DragCardConfiguration>();

        /// <summary>
        /// Read once in Awake; changing it at runtime does not affect a running module.
        /// </summary>
        [SerializeField]
        protected bool useAscendingOrder = true;

        /// <summary>
        /// Returns all possible drag card configurations
        /// </summary>
        public List<DragCardConfiguration> GetPossibleGameCards()
        {
            // The list itself is returned, not a copy; callers that change it change the asset's
            // data.
            return possibleGameCards;
        }

        /// <summary>
        /// Returns if cards shall be sorted in ascending order or not
        /// </summary>
        public bool GetUseAscendingOrder()
        {
            return useAscendingOrder;
        }

        /// <summary>
        /// Returns the round configurations of this module
        /// </summary>
        public override List<ModuleRoundConfiguration> GetBaseRoundConfigurations()
        {
            return this.roundConfigurations;
        }
    }
}
