/*
 * Shows or hides a horizontal scroll arrow and moves the list by a step when the arrow is pressed.
 * The button hides itself at the end it points toward. It rechecks this whenever the ScrollRect
 * moves and when the shop scroll view reports that it has been filled.
 */
using Lorvatia.Configuration;
using UnityEngine;
using UnityEngine.UI;

namespace Lorvatia.Menu
{
    public class ScrollButton : MonoBehaviour
    {
        [SerializeField]
        protected ScrollButtonMode scrollButtonMode;
        [SerializeField]
        protected ScrollRect scrollRect;
        [SerializeField]
        protected ShopScrollView shopScrollView;

        /// <summary>
        /// Tolerance at both ends, so a normalized position that stops just short of 0 or 1 still
        /// counts as the end.
        /// </summary>
        protected float epsilon = 0.0001f;

        private void Awake()
        {
            ShopScrollView.OnFilledScrollView += OnFilledScrollView;
            if (scrollRect != null)
            {
                scrollRect.onValueChanged.AddListener(UpdateDisplay);
            }
        }

        private void OnDestroy()
        {
            ShopScrollView.OnFilledScrollView -= OnFilledScrollView;
            if (scrollRect != null)
            {
                scrollRect.onValueChanged.RemoveListener(UpdateDisplay);
            }
        }

        protected void OnFilledScrollView()
        {
            // The argument is ignored, because UpdateDisplay reads the ScrollRect's position
            // itself.
            UpdateDisplay(Vector2.zero);
        }

        protected void UpdateDisplay(Vector2 normalizedPosition)
        {
            if (scrollButtonMode == ScrollButtonMode.Increase)
            {
                // Deactivating the GameObject leaves the ScrollRect listener in place, so the
                // button reappears once the position moves away from that end.
                if (scrollRect && scrollRect.horizontalNormalizedPosition >= 1f - epsilon)
                {
                    gameObject.SetActive(false);
                }
                else
                {
                    gameObject.SetActive(true);
                }
            }
            else if (scrollButtonMode == ScrollButtonMode.Decrease)
            {
                if (scrollRect && scrollRect.horizontalNormalizedPosition <= epsilon)
                {
                    gameObject.SetActive(false);
                }
                else
                {
                    gameObject.SetActive(true);
                }
            }
        }

        public void Scroll()
        {
            if (scrollButtonMode == ScrollButtonMode.INVALID)
            {
                Debug.LogError("Scroll button: No valid mode configured!");
                return;
            }

            // The step is 2 divided by the item count; for example, 10 items give 0.2 of the
            // scroll range per press. With a count of 0 the step is infinite, and the clamp below
            // jumps straight to the end.
            float step = 1f / shopScrollView.ScrollItemsCount * 2;

            float newPos = scrollRect.horizontalNormalizedPosition;
            if (scrollButtonMode == ScrollButtonMode.Increase)
            {
                newPos += step;
                newPos = Mathf.Min(1f, newPos);
            }
            else if (scrollButtonMode == ScrollButtonMode.Decrease)
            {
                newPos -= step;
                newPos = Mathf.Max(0f, newPos);
            }
            scrollRect.horizontalNormalizedPosition = newPos;
        }
    }
}
