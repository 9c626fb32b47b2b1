/*
 * Shows or hides an analog clock object and can lock its big hand: freezing disables the hand's 2D
 * collider and tints its sprite with the disabled color, and unfreezing restores both.
 */
using UnityEngine;

namespace Lorvatia.Module
{
    public class AnalogClock : MonoBehaviour
    {

        #region protected fields

        [SerializeField]
        protected GameObject bigHand;

        protected BoxCollider2D bigHandBoxCollider;
        protected SpriteRenderer bigHandSpriteRenderer;

        [SerializeField]
        protected Color bigHandDisabledColor = Color.gray;

        [SerializeField]
        protected Color bigHandOriginalColor = Color.white;

        #endregion

        #region MonoBehaviour methods

        private void Awake()
        {
            // bigHand must carry both components; they are cached here, so FreezeBigHand only
            // works once Awake has run.
            bigHandBoxCollider = bigHand.GetComponent<BoxCollider2D>();
            bigHandSpriteRenderer = bigHand.GetComponent<SpriteRenderer>();
        }

        #endregion

        #region public methods

        public void FreezeBigHand(bool newValue = true)
        {
            bigHandBoxCollider.enabled = !newValue;

            if (bigHandBoxCollider.enabled)
            {
                bigHandSpriteRenderer.color = bigHandOriginalColor;
            }
            else
            {
                bigHandSpriteRenderer.color = bigHandDisabledColor;
            }
        }

        public void SetEnable(bool newValue = true)
        {
            gameObject.SetActive(newValue);
        }

        public bool IsEnabled()
        {
            // activeSelf reports this object's own flag, so it can be true while an inactive
            // parent still keeps the clock hidden.
            return gameObject.activeSelf;
        }

        #endregion
    }
}
