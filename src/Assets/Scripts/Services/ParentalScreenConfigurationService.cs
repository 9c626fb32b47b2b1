/*
 * Keeps parental-screen tab contents in a dictionary keyed by TabId, filled through AddTab and
 * read through the interface queries.
 */
using System.Collections.Generic;
using Lorvatia.Configuration;

namespace Assets.Scripts.Services
{
    public class ParentalScreenConfigurationService : IParentalScreenConfigurationService
    {
        private readonly Dictionary<TabId, string> _tabInfos;

        public ParentalScreenConfigurationService()
        {
            _tabInfos = new Dictionary<TabId, string>();
        }

        public void AddTab(TabId tabId, string content)
        {
            // Indexer assignment, so adding a tab that already exists replaces its content instead
            // of throwing.
            _tabInfos[tabId] = content;
        }

        public bool IsValidTab(TabId tabId)
        {
            return _tabInfos.ContainsKey(tabId);
        }

        /// <summary>
        /// Unknown tabs give an empty string rather than an exception.
        /// </summary>
        public string GetConentForTab(TabId tabId)
        {
            if (!_tabInfos.ContainsKey(tabId))
            {
                return string.Empty;
            }

            return _tabInfos[tabId];
        }
    }
}
