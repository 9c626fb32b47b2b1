/*
 * Button that switches the parental lockdown time limit on or off. The label names the action a
 * press will take ("Deaktivieren" while counting is on), and the highlight marks the active state.
 * The display refreshes on each GameManager change notice while the button is enabled.
 */
using Lorvatia.Configuration;
using Lorvatia.Tracking;
using UnityEngine;
using UnityEngine.UI;

namespace Lorvatia.UserInterface
{
    public class ToggleTimeLimitActivation : MonoBehaviour
    {
        [SerializeField] protected Text text;

        public GameObject highlight;
        
        private void OnEnable()
        {
            // Refreshed on enable because changes made while disabled are not heard.
            UpdateButtonText();
            GameManager.OnChangedCountingForLockdown += UpdateButtonText;
        }

        private void OnDisable()
        {
            GameManager.OnChangedCountingForLockdown -= UpdateButtonText;
        }

        protected void UpdateButtonText()
        {
            if (GameManager.IsCountingForLockdown())
            {
                this.text.text = "Deaktivieren";
                highlight.SetActive(true);
            }
            else
            {
                this.text.text = "Aktivieren";
                highlight.SetActive(false);
            }
        }

        public void ChangeIsCountingForLockdown()
        {
            // Checked before the flip, so only switching on is tracked, not switching off.
            if (!GameManager.IsCountingForLockdown())
            {
                GameManager.TrackingController.TrackActivation(TrackingEventPart.ParentalControl, TabId.Timelimit, AudioPronounciation.INVALID);
            }

            // Sets counting to the opposite of its current state.
            GameManager.ActivateCountingForLockdown(!GameManager.IsCountingForLockdown());
        }
    }
}
