/*
 * Runs the parental-control question dialog. Activate shows a random question and stores its
 * answer, ValidateInput compares the typed text with that answer, and IsUnlocked reports the
 * result to the main menu controller. The question stays the same across repeated Activate calls
 * until DeActivate resets everything.
 */
using Lorvatia.Configuration;
using UnityEngine;
using UnityGameBase;
using UnityGameBase.Core.XUI;

namespace Lorvatia.UserInterface
{
    /// <summary>
    /// Controls the parentalControlPasswordOverlay
    /// </summary>
    public class ParentalControlPasswordController : MonoBehaviour
    {
        [SerializeField]
        private ParentalControlPasswordConfiguration parentalControlPasswordConfig;
        [SerializeField]
        private GameObject question;
        [SerializeField]
        private GameObject answerInput;

        [SerializeField]
        protected GameObject backButton;

        [SerializeField]
        protected GameObject validateButton;

        /// <summary>
        /// Empty until a question is set, and an empty answer never counts as a match in
        /// ValidateInput.
        /// </summary>
        private string correctAnswer = string.Empty;
        private bool passwordEnteredCorrectly;
        /// <summary>
        /// True once a question has been placed; until then IsUnlocked reports false whatever
        /// passwordEnteredCorrectly holds.
        /// </summary>
        private bool wasActivated;

        private void Reset()
        {
            if (backButton)
            {
                backButton.SetActive(true);
            }

            wasActivated = false;
            passwordEnteredCorrectly = false;
            correctAnswer = string.Empty;
        }

        public void Activate()
        {
            var mainMenuScreen = ScreenManager.Instance.GetScreen<MainMenuScreen>("MainMenu");
            // The back button's visibility is updated on every call, even when the question is
            // kept: hidden during lock-down and shown otherwise.
            if (mainMenuScreen.GetController().AppIsInLockDown && backButton)
            {
                backButton.SetActive(false);
            }
            else if (backButton)
            {
                backButton.SetActive(true);
            }

            if (wasActivated)
            {
                return;
            }

            // Any missing reference or mapping returns before wasActivated is set, so the dialog
            // stays locked.
            if (parentalControlPasswordConfig == null || question == null || answerInput == null)
            {
                return;
            }

            var mapping = parentalControlPasswordConfig.GetRandomMapping();

            var localizedTextComponent = question.GetComponent<LocalizedTextComponent>();
            if (mapping == null || localizedTextComponent == null)
            {
                return;
            }

            localizedTextComponent.text = mapping.question;
            correctAnswer = mapping.answer;

            if (answerInput != null)
            {
                var inputField = answerInput.GetComponent<InputField>();
                if (inputField != null)
                {
                    // Clears any previous input so an old entry isn't checked against the new
                    // question.
                    inputField.text = string.Empty;
                }
            }

            wasActivated = true;
        }

        public void DeActivate()
        {
            Reset();
        }

        public bool IsUnlocked()
        {
            if (wasActivated)
            {
                return passwordEnteredCorrectly;
            }

            return false;
        }

        public void ValidateInput()
        {
            if (answerInput == null)
            {
                return;
            }

            var inputField = answerInput.GetComponent<InputField>();
            if (inputField == null)
            {
                return;
            }

            // The comparison is exact and case-sensitive. Example: a correct answer "12" with
            // input "12 " fails because of the trailing space, and an empty stored answer fails
            // even for empty input.
            passwordEnteredCorrectly = correctAnswer.Length > 0 && inputField.text == correctAnswer;
        }
    }
}
