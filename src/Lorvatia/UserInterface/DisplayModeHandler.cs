/*
 * Turns its own GameObject on or off whenever ConstructionModuleScreenController raises
 * OnDisplayModeChanged.
 */
using UnityEngine;
using Lorvatia.Configuration;

namespace Lorvatia.UserInterface
{
    public class DisplayModeHandler : MonoBehaviour
    {
        [SerializeField]
        protected ConstructionModuleDisplayMode hideInMode;
        [SerializeField]
        protected ConstructionModuleDisplayMode showInMode;
	
        /// <summary>
        /// Subscribing in Awake rather than OnEnable keeps the handler active while the object is
        /// inactive, which it must be in order to be shown again.
        /// </summary>
        void Awake()
        {
            ConstructionModuleScreenController.OnDisplayModeChanged += OnDisplayModeChanged;
        }
	
        void OnDestroy()
        {
            ConstructionModuleScreenController.OnDisplayModeChanged -= OnDisplayModeChanged;
        }
	
        protected void OnDisplayModeChanged(ConstructionModuleDisplayMode displayMode)
        {
            // hideInMode is tested first, so it wins if both fields hold the same mode; any other
            // mode leaves the object as it is.
            if (displayMode == hideInMode)
                gameObject.SetActive(false);

            else if (displayMode == showInMode)
                gameObject.SetActive(true);
        }
    }
}
