/*
 * Shows a clock card either through one of three difficulty-specific analogue clock objects or
 * through the card's own sprite. Awake hides the sprite and all three analogue objects.
 * SetRoundDifficulty hides the previously chosen analogue object and picks a new one, or none.
 * SetConfig then sends the config's clockValue to the chosen analogue object and shows it, or,
 * when none was chosen, shows the config's cardSprite instead. SetRoundDifficulty must therefore
 * run before SetConfig, or the sprite path is taken.
 */
using UnityEngine;
using Lorvatia.Configuration;

namespace Lorvatia
{
    /// <summary>
    /// A clock card, that can be rendered either as a sprite (analog, 5) or as text (digital 5:00) and interprete their values from the scene
    /// </summary>
    public class Clock : MonoBehaviour {
        // Text that can be placed in card face to render a digital clock value (e.g. 5:00)
        public TextMesh clockText;

        // Set to true for debugging:
        // - Analog clocks will also render their digital equivalent as children
        private bool         debugMode    = false;
        /// <summary>
        /// Last configuration passed to SetConfig and returned unchanged by GetConfig; null until
        /// SetConfig has run.
        /// </summary>
        private ClockConfiguration config;

        private SpriteRenderer spriteRenderer;

        [SerializeField]
        protected SetTimeForAnalogueClock setTimeForClockEasy;
        [SerializeField]
        protected SetTimeForAnalogueClock setTimeForClockMedium;
        [SerializeField]
        protected SetTimeForAnalogueClock setTimeForClockHard;

        private SetTimeForAnalogueClock currentSetAnalogueclock;

        /// <summary>
        /// Everything starts hidden, so the card shows nothing until SetConfig picks and enables
        /// one of the two visuals.
        /// </summary>
        public void Awake() {
            spriteRenderer = GetComponent<SpriteRenderer>();
            if (spriteRenderer != null)
            {
                spriteRenderer.enabled = false;
            }

            if (setTimeForClockEasy != null)
            {
                setTimeForClockEasy.gameObject.SetActive(false);
            }
            if (setTimeForClockMedium != null)
            {
                setTimeForClockMedium.gameObject.SetActive(false);
            }
            if (setTimeForClockHard != null)
            {
                setTimeForClockHard.gameObject.SetActive(false);
            }
        }

        public void SetRoundDifficulty(Difficulty difficulty)
        {
            // Unity's bool conversion also treats a destroyed object as missing here.
            if (currentSetAnalogueclock)
            {
                currentSetAnalogueclock.gameObject.SetActive(false);
            }

            switch (difficulty)
            {
                case Difficulty.Easy:
                    currentSetAnalogueclock = setTimeForClockEasy;
                    break;
                case Difficulty.Medium:
                    currentSetAnalogueclock = setTimeForClockMedium;
                    break;
                case Difficulty.Hard:
                    currentSetAnalogueclock = setTimeForClockHard;
                    break;
                // Any other difficulty leaves no analogue clock, so the next SetConfig falls back
                // to the sprite.
                default:
                    currentSetAnalogueclock = null;
                    break;
            }
        }

		public void SetConfig(ClockConfiguration newConfig) {
		    this.config = newConfig;

			// This one flag drives both the value assignment and which visual is enabled below, so
			// the two visuals are never shown together.
			bool isAnalogueClock = (currentSetAnalogueclock != null);
		    if (isAnalogueClock)
		    {
		        currentSetAnalogueclock.SetTimeByFloat(newConfig.clockValue);
		    }
		    else if (spriteRenderer != null)
            {
                spriteRenderer.sprite = this.config.cardSprite;
            }

            if(currentSetAnalogueclock != null)
                currentSetAnalogueclock.gameObject.SetActive(isAnalogueClock);
			if(spriteRenderer != null)
                spriteRenderer.enabled = !isAnalogueClock;

			// Writes the raw float, so a value of 5 displays as "5" rather than "5:00".
			if(debugMode && clockText != null) {
				clockText.text = this.config.clockValue.ToString();
			}
		}

		public ClockConfiguration GetConfig()
		{
			return this.config;
		}
    }
}
