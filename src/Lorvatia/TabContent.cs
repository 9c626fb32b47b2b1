/*
 * Shows this content object only for the tab the parental screen configuration maps to its
 * contentId. Every OnShowTab from TabNavigationElement turns it on for a match and off otherwise.
 */
using Assets.Scripts.Services;
using Lorvatia.Configuration;
using UnityEngine;

namespace Lorvatia
{
    public class TabContent : MonoBehaviour
    {
        [SerializeField] protected string contentId = "Invalid";

        private IParentalScreenConfigurationService _configurationService;

        private void Awake()
        {
            // Subscribed in Awake rather than OnEnable, so a deactivated object still hears the
            // event and can be turned back on.
            TabNavigationElement.OnShowTab += OnShowTab;
            _configurationService = ServiceLocator.Instance.Resolve<IParentalScreenConfigurationService>();
        }

        private void OnDestroy()
        {
            TabNavigationElement.OnShowTab -= OnShowTab;
        }

        protected void OnShowTab(TabId id)
        {
            gameObject.SetActive(_configurationService.GetConentForTab(id) == contentId);
        }
    }
}
