/*
 * One button of a tab bar. ShowTab optionally tracks the press, then raises the static OnShowTab.
 * Every element, this one included, recolors in HandleShowTab, and TabContent objects switch
 * visibility on the same event.
 */
using Assets.Scripts.Services;
using Lorvatia.Audio;
using Lorvatia.Configuration;
using Lorvatia.Tracking;
using UnityEngine;
using UnityEngine.UI;

namespace Lorvatia
{
    public class TabNavigationElement : MonoBehaviour
    {
        public delegate void TabNavigationEvent(TabId id);
        public static event TabNavigationEvent OnShowTab;

        [SerializeField] protected TabId tabId;
        [SerializeField] protected Image tabBackgroundImage;
        [SerializeField] protected bool showOnStart;
        [SerializeField] protected TrackingEventPart trackingEventPart = TrackingEventPart.INVALID;

        [SerializeField] protected Color tabActiveColor = Color.white;

        protected Color orgiginalColor = Color.white;

        private void Awake()
        {
            orgiginalColor = tabBackgroundImage.color;

            OnShowTab += HandleShowTab;

            var parentalService = ServiceLocator.Instance.Resolve<IParentalScreenConfigurationService>();
            // Tabs the configuration does not accept are hidden at once; they stay subscribed and
            // still recolor.
            gameObject.SetActive(parentalService.IsValidTab(tabId));
        }

        private void Start()
        {
            // Raised in Start, after the Awake calls of the loaded scene, so elements and contents
            // subscribed there receive the initial tab.
            if (showOnStart)
            {
                if (OnShowTab != null) OnShowTab(tabId);
            }
        }

        private void OnDestroy()
        {
            OnShowTab -= HandleShowTab;
        }

        public void ShowTab()
        {
            if (trackingEventPart != TrackingEventPart.INVALID) GameManager.TrackingController.TrackPressed(trackingEventPart, tabId);
            if (OnShowTab != null) OnShowTab(tabId);
        }

        protected void HandleShowTab(TabId id)
        {
            // INVALID restores the original color on every tab.
            if (id == TabId.INVALID || id != tabId)
            {
                tabBackgroundImage.color = orgiginalColor;
            }
            else
            {
                tabBackgroundImage.color = tabActiveColor;
            }
        }
    }
}
