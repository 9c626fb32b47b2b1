using UnityEngine;
using UnityEngine.UI;

namespace Lorvatia
{
    public class ScrollToHandler : MonoBehaviour
    {
        [SerializeField] protected ScrollRect scrollRect;
        [SerializeField] protected RectTransform contentPanel;
        [SerializeField] protected VerticalLayoutGroup layoutGroup;

        private void OnEnable()
        {
            ScrollToRectTransform.OnScrollToRectTransform += ScrollTo;
        }

        private void OnDisable()
        {
            ScrollToRectTransform.OnScrollToRectTransform -= ScrollTo;
        }

        public void ScrollTo(RectTransform target)
        {
            if (target == null)
            {
                return;
            }

            // Forces a layout pass so the positions and sizes read below are current.
            Canvas.ForceUpdateCanvases();

            Vector2 contentPosition = scrollRect.transform.InverseTransformPoint(contentPanel.position);
            Vector2 itemPosition = scrollRect.transform.InverseTransformPoint(target.position);

            // Offset from item to content in the scroll rect's local space. For example, content
            // at 0, item centre at -300, height 100 and top padding 20 give 300-50-20 = 230. The
            // result is clamped to 0 up to the content height, and x is zeroed so only vertical
            // scrolling happens.
            Vector2 diff = contentPosition - itemPosition;
            diff.x = 0;
            diff.y -= target.sizeDelta.y / 2;
            diff.y -= layoutGroup.padding.top;
            diff.y = Mathf.Max(0, diff.y);
            diff.y = Mathf.Min(contentPanel.sizeDelta.y, diff.y);
            contentPanel.anchoredPosition =  diff;
        }
    }

    public class ScrollToRectTransform : MonoBehaviour
    {
        public delegate void ScrollToRectTransformEvent(RectTransform target);
        public static event ScrollToRectTransformEvent OnScrollToRectTransform;

        public void ScrollTo(RectTransform target)
        {
            // Null targets are dropped, and every enabled ScrollToHandler receives the event.
            if (OnScrollToRectTransform != null && target != null) OnScrollToRectTransform(target);
        }

    }
}
