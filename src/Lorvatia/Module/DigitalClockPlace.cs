/*
 * Drives one digit wheel of a digital clock. A strip of sprite renderers is stacked vertically,
 * one mask height apart, and the middle slot shows the current value with its neighbours above and
 * below. The value changes by dragging the strip, by the button events for its unit, or by the
 * ClockManager time event. Every change goes through SetCurrentIndex, which repositions the
 * renderers, refreshes their sprites and raises OnMinuteChanged or OnHourChanged with the selected
 * number. The index may run past either end of the number table; GetDataForIndex wraps it, so the
 * wheel cycles. Awake measures the mask and collects the renderers, so it must run before any drag
 * or event.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using System.Collections.Generic;
using Lorvatia.Configuration;

namespace Lorvatia.Module
{
    public class DigitalClockPlace : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
    {
        [SerializeField]
        protected ClockUnit clockUnit;
        /// <summary>
        /// Index into numberSprites shown in the middle slot after Awake.
        /// </summary>
        [SerializeField]
        protected int startIndex;
        /// <summary>
        /// Only its MeshRenderer bounds are used. Twice their y extent is both the spacing between
        /// neighbouring digits and the drag distance for one full step.
        /// </summary>
        [SerializeField]
        protected GameObject maskGameObject;
        [SerializeField]
        protected List<DigitalClockPlaceNumberAndSprite> numberSprites = new List<DigitalClockPlaceNumberAndSprite>();
        [SerializeField]
        protected List<GameObject> numberGameObjects = new List<GameObject>();
        /// <summary>
        /// Working copy of the renderers, rotated during drags. Position in this list, not the
        /// serialized order, decides where each renderer is placed and which entry it shows.
        /// </summary>
        protected List<SpriteRenderer> numberSpriteRenderer = new List<SpriteRenderer>();
        protected Bounds maskBounds;

        protected int currentIndex;
        /// <summary>
        /// Vertical drag distance since the last step, in world units. It is subtracted from every
        /// slot's y so the strip follows the finger, and it is reset to 0 when the drag ends.
        /// </summary>
        protected float positionOffset;
        protected Vector3 dragStartPosition;

        protected float tweenPositionDuration = 0.25f;

        public delegate void DigitalClockDragEvent();
        public static event DigitalClockDragEvent OnDragStarted;
        public static event DigitalClockDragEvent OnDragEnded;
        public delegate void DigitalClockEvent(int value);
        public static event DigitalClockEvent OnMinuteChanged;
        public static event DigitalClockEvent OnHourChanged;

        void Awake()
        {
            numberSpriteRenderer.Clear();
            // temporary activate renderer
            this.maskGameObject.GetComponent<MeshRenderer>().enabled = true;
            this.maskBounds = this.maskGameObject.GetComponent<MeshRenderer>().bounds;
            // deactivate mask
            this.maskGameObject.GetComponent<MeshRenderer>().enabled = false;

            foreach (GameObject numberObject in this.numberGameObjects)
            {
                this.numberSpriteRenderer.Add(numberObject.GetComponent<SpriteRenderer>());
            }

            if (this.numberSprites.Count <= 0)
            {
                Debug.LogError("Not enough numbers and sprites defined!");
            }

            // With fewer than three renderers the middle slot lacks a neighbour on one side. The
            // check only logs, and the wheel still runs.
            if (this.numberSpriteRenderer.Count < 3)
            {
                Debug.LogError("Not enough number sprite renderers defined!");
            }

            // Runs the full update, so OnMinuteChanged or OnHourChanged already fires here and
            // reaches only handlers subscribed by this point.
            this.SetCurrentIndex(this.startIndex);

            // The time event is subscribed for every unit. Only the button events depend on the
            // unit, and an INVALID unit subscribes to none of them.
            ClockManager.OnTimeChanged += OnTimeChanged;

            switch (this.clockUnit)
            {
                case ClockUnit.Minute:
                    DigitalClockButton.OnIncreaseMinutes += OnIncreaseMinutes;
                    DigitalClockButton.OnDecreaseMinutes += OnDecreaseMinutes;
                    break;
                case ClockUnit.Hour:
                    DigitalClockButton.OnIncreaseHours += OnIncreaseHours;
                    DigitalClockButton.OnDecreaseHours += OnDecreaseHours;
                    break;
            }
        }

        void OnDestroy()
        {
            // Mirrors the subscriptions made in Awake. Static events hold references to their
            // handlers, so they would otherwise keep calling into this destroyed component.
            ClockManager.OnTimeChanged -= OnTimeChanged;

            switch (this.clockUnit)
            {
                case ClockUnit.Minute:
                    DigitalClockButton.OnIncreaseMinutes -= OnIncreaseMinutes;
                    DigitalClockButton.OnDecreaseMinutes -= OnDecreaseMinutes;
                    break;
                case ClockUnit.Hour:
                    DigitalClockButton.OnIncreaseHours -= OnIncreaseHours;
                    DigitalClockButton.OnDecreaseHours -= OnDecreaseHours;
                    break;
            }
        }

        /// <summary>
        /// Finds the first table entry whose number equals the hour or minute for this unit; if
        /// none matches, the index stays. It compares indexes, not numbers. For example, on a
        /// 60-entry table with index 60 after wrapping, a minute of 0 gives index 0, which differs,
        /// so the index is reset into range and the change event fires again.
        /// </summary>
        protected void OnTimeChanged(int hour, int minutes)
        {
            if (this.clockUnit == ClockUnit.INVALID)
            {
                Debug.LogError("Clock unit was not defined!");
                return;
            }

            int newIndex = this.currentIndex;
            for (int i = 0; i < this.numberSprites.Count; i++)
            {
                DigitalClockPlaceNumberAndSprite data = this.numberSprites[i];
                if (this.clockUnit == ClockUnit.Hour && data.number == hour)
                {
                    newIndex = i;
                    break;
                }
                else if (this.clockUnit == ClockUnit.Minute && data.number == minutes)
                {
                    newIndex = i;
                    break;
                }
            }

            if (newIndex != this.currentIndex)
            {
                this.SetCurrentIndex(newIndex);
            }
        }

        /// <summary>
        /// Handlers for the button events, with the unit check as a second guard after the per-unit
        /// subscription. Each one also raises OnDragEnded, so listeners treat a button press like a
        /// finished drag.
        /// </summary>
        protected void OnIncreaseMinutes()
        {
            if (this.clockUnit == ClockUnit.Minute)
            {
                this.SetCurrentIndex(this.currentIndex + 1);
            }

            if (OnDragEnded != null)
            {
                OnDragEnded();
            }
        }

        protected void OnIncreaseHours()
        {
            if (this.clockUnit == ClockUnit.Hour)
            {
                this.SetCurrentIndex(this.currentIndex + 1);
            }

            if (OnDragEnded != null)
            {
                OnDragEnded();
            }
        }

        /// <summary>
        /// Decreasing from index 0 stores -1, which GetDataForIndex wraps to the last entry.
        /// </summary>
        protected void OnDecreaseMinutes()
        {
            if (this.clockUnit == ClockUnit.Minute)
            {
                this.SetCurrentIndex(this.currentIndex - 1);
            }

            if (OnDragEnded != null)
            {
                OnDragEnded();
            }
        }

        protected void OnDecreaseHours()
        {
            if (this.clockUnit == ClockUnit.Hour)
            {
                this.SetCurrentIndex(this.currentIndex - 1);
            }

            if (OnDragEnded != null)
            {
                OnDragEnded();
            }
        }

        /// <summary>
        /// Stores the index without wrapping, so repeated steps can carry it past the table; only
        /// lookups wrap. Positions are snapped without a tween, using the current positionOffset.
        /// Example: on 60 minute entries where entry i holds number i, index 59 plus one becomes
        /// 60, is looked up as entry 0 and raises OnMinuteChanged(0).
        /// </summary>
        protected void SetCurrentIndex(int newValue)
        {
            this.currentIndex = newValue;

            DigitalClockPlaceNumberAndSprite data = this.GetDataForIndex(this.currentIndex);

            this.UpdateNumberPlacePositions();
            this.UpdateNumberPlaceSprites();

            if (this.clockUnit == ClockUnit.Minute)
            {
                if (OnMinuteChanged != null)
                {
                    OnMinuteChanged(data.number);
                }
            }
            else if (this.clockUnit == ClockUnit.Hour)
            {
                if (OnHourChanged != null)
                {
                    OnHourChanged(data.number);
                }
            }
            else
            {
                Debug.LogError("Clock unit was not defined!");
            }
        }

        /// <summary>
        /// Places slot i at local y = -((middle - i) * maskHeight + positionOffset), where middle
        /// is (count - 1) / 2. With three renderers and a mask 1 unit tall, slot 0 sits at -1, slot
        /// 1 at 0 and slot 2 at +1, all shifted down by the offset. Running tweens are killed first
        /// so an earlier move cannot overwrite the new positions.
        /// </summary>
        protected void UpdateNumberPlacePositions(bool doTween = false)
        {
            int middle = (this.numberSpriteRenderer.Count - 1) / 2;
            this.KillTweensForNumberPlaces();

            for (int i = 0; i < this.numberSpriteRenderer.Count; i++)
            {
                SpriteRenderer spriteRenderer = this.numberSpriteRenderer[i];

                int relativeIndex = (middle - i);

                Vector3 position = Vector3.zero;
                position.y -= relativeIndex * (this.maskBounds.extents.y * 2f) + this.positionOffset;

                if (doTween == true)
                {
                    GoTweenConfig moveTween = new GoTweenConfig()
                        .localPosition(position);

                    Go.to(spriteRenderer.gameObject.transform, this.tweenPositionDuration, moveTween);
                }
                else
                {
                    spriteRenderer.gameObject.transform.localPosition = position;
                }
            }
        }

        /// <summary>
        /// Gives slot i the sprite of entry currentIndex + (middle - i). The middle slot shows the
        /// current value, lower slots the following entries and upper slots the preceding ones, all
        /// wrapped by GetDataForIndex.
        /// </summary>
        protected void UpdateNumberPlaceSprites()
        {
            int middle = (this.numberSpriteRenderer.Count - 1) / 2;
            for (int i = 0; i < this.numberSpriteRenderer.Count; i++)
            {
                SpriteRenderer spriteRenderer = this.numberSpriteRenderer[i];

                int relativeIndex = (middle - i);

                int numberIndex = this.currentIndex + relativeIndex;
                DigitalClockPlaceNumberAndSprite numberAndSprite = this.GetDataForIndex(numberIndex);

                spriteRenderer.sprite = numberAndSprite.sprite;
            }
        }

        public void KillTweensForNumberPlaces()
        {
            for (int i = 0; i < this.numberSpriteRenderer.Count; i++)
            {
                SpriteRenderer spriteRenderer = this.numberSpriteRenderer[i];

                GameManager.KillTweensForGameObject(spriteRenderer.gameObject);
            }
        }

        /// <summary>
        /// Records the pointer's world position as the drag origin; OnDrag measures vertical
        /// distance from it.
        /// </summary>
        public void OnBeginDrag(PointerEventData eventData)
        {
            this.dragStartPosition = Camera.main.ScreenToWorldPoint(eventData.position);

            if (OnDragStarted != null)
            {
                OnDragStarted();
            }
        }

        /// <summary>
        /// Once the pointer is half a digit height from the origin, the strip steps one value.
        /// Dragging up (negative offset) moves the top renderer to the bottom of the list and
        /// advances the index; dragging down does the reverse. The origin then shifts by a full
        /// height. Example: mask 1 unit tall, origin 0, pointer 0.6 gives offset -0.6, so the index
        /// rises by one, the origin moves to 1 and the offset becomes 0.4.
        /// </summary>
        public void OnDrag(PointerEventData eventData)
        {
            Vector3 position = Camera.main.ScreenToWorldPoint(eventData.position);
            this.positionOffset = this.dragStartPosition.y - position.y;

            if (Mathf.Abs(this.positionOffset) >= Mathf.Abs(this.maskBounds.extents.y * 2f * 0.5f))
            {
                if (this.positionOffset < 0)
                {
                    this.numberSpriteRenderer.Insert(0, this.numberSpriteRenderer[this.numberSpriteRenderer.Count - 1]);
                    this.numberSpriteRenderer.RemoveAt(this.numberSpriteRenderer.Count - 1);

                    this.dragStartPosition.y = this.dragStartPosition.y + (this.maskBounds.extents.y * 2f);
                    this.positionOffset = this.dragStartPosition.y - position.y;

                    this.SetCurrentIndex(this.currentIndex + 1);
                }
                else
                {
                    this.numberSpriteRenderer.Add(this.numberSpriteRenderer[0]);
                    this.numberSpriteRenderer.RemoveAt(0);

                    this.dragStartPosition.y = this.dragStartPosition.y - (this.maskBounds.extents.y * 2f);
                    this.positionOffset = this.dragStartPosition.y - position.y;

                    this.SetCurrentIndex(this.currentIndex - 1);
                }
            }
            else
            {
                // Below the threshold the strip only follows the finger, and the index is
                // unchanged.
                this.UpdateNumberPlacePositions();
            }
        }

        /// <summary>
        /// Clears the offset and tweens every slot back to its resting spot over
        /// tweenPositionDuration. The value was already committed step by step during the drag.
        /// </summary>
        public void OnEndDrag(PointerEventData eventData)
        {
            this.positionOffset = 0f;

            this.UpdateNumberPlacePositions(true);

            if (OnDragEnded != null)
            {
                OnDragEnded();
            }
        }

        /// <summary>
        /// Wraps any index into the table by repeated subtraction or addition. With 12 entries, 13
        /// maps to 1 and -1 maps to 11. An empty table returns null.
        /// </summary>
        public DigitalClockPlaceNumberAndSprite GetDataForIndex(int index)
        {
            if (this.numberSprites.Count == 0)
            {
                return null;
            }

            while (index >= this.numberSprites.Count)
            {
                index -= this.numberSprites.Count;
            }
            while (index < 0)
            {
                index += this.numberSprites.Count;
            }

            return this.numberSprites[index];
        }

        /// <summary>
        /// Full world-space size of a renderer: twice its bound extents on each axis.
        /// </summary>
        protected Vector2 GetWidthAndHeightOfSprite(SpriteRenderer spriteRenderer)
        {
            return new Vector2()
            {
                x = spriteRenderer.bounds.extents.x * 2,
                y = spriteRenderer.bounds.extents.y * 2
            };
        }
    }

    /// <summary>
    /// Pairs the value a table entry stands for with its sprite. Lookups by time match on number,
    /// while the wheel's index is the entry's position in the list.
    /// </summary>
    [System.Serializable]
    public class DigitalClockPlaceNumberAndSprite
    {
        public int number;
        public Sprite sprite;
    }
}
