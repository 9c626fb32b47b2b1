/*
 * Shows an hour and a minute on two sprite renderers by looking each value up in its own
 * number-to-sprite table. The whole object can be shown or hidden.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Lorvatia.Module
{
    public class DigitalBackgroundClock : MonoBehaviour
    {
        [SerializeField]
        protected SpriteRenderer leftNumber;
        [SerializeField]
        protected SpriteRenderer rightNumber;
        [SerializeField]
        protected List<DigitalClockPlaceNumberAndSprite> leftNumberSprites = new List<DigitalClockPlaceNumberAndSprite>();
        [SerializeField]
        protected List<DigitalClockPlaceNumberAndSprite> rightNumberSprites = new List<DigitalClockPlaceNumberAndSprite>();

        public void SetEnable(bool newValue)
        {
            this.gameObject.SetActive(newValue);
        }

        public void SetTime(int hour, int minutes)
        {
            // 24 is folded to 0 so it uses the left table's entry for 0.
            if (hour == 24)
            {
                hour = 0;
            }

            // When no entry matches, the renderer keeps its previous sprite. If a number appears
            // twice, the first entry in list order wins.
            foreach (DigitalClockPlaceNumberAndSprite data in this.leftNumberSprites)
            {
                if (data.number == hour)
                {
                    this.leftNumber.sprite = data.sprite;
                    break;
                }
            }

            foreach (DigitalClockPlaceNumberAndSprite data in this.rightNumberSprites)
            {
                if (data.number == minutes)
                {
                    this.rightNumber.sprite = data.sprite;
                    break;
                }
            }
        }
    }
}
