/*
 * A draggable letter tile that exposes its letter text and a freeze state. Freezing both toggles
 * dragging on its DragAndDropHandler and swaps between the down sprite and the sprite it started
 * with. The tile moves itself to a target either instantly or by a 0.25 second tween, updating its
 * drag origin afterwards. Every card subscribes to the static drag-start event in Awake, removes
 * itself in OnDestroy, and reacts only when it is the dragged object.
 */
using Lorvitra.Util;
using UnityEngine;

namespace Lorvitra
{
    [RequireComponent(typeof(Lorvatia.DragAndDropHandler))]
    internal class VocabularyLetterCard : Lorvatia.InteractableObject
    {
        [SerializeField] 
        private TextMesh _text;
        [SerializeField] 
        private GameObject _failHighlight;
        [SerializeField] 
        private Sprite _downSprite;
        /// <summary>
        /// Captured in Awake from the renderer's initial sprite and shown again when the card is
        /// unfrozen.
        /// </summary>
        private Sprite _upSprite;

        private GoTweenConfig _tweenConfig;
        private Lorvatia.DragAndDropHandler _dragAndDropHandler;
        /// <summary>
        /// The sorting order from Awake, restored when a tween completes after a drag has raised
        /// it.
        /// </summary>
        private int _sortingOrder;

        public string Text
        {
            // Reads as empty when no text mesh is assigned, while the setter writes to the mesh
            // directly.
            get { return _text ? _text.text : string.Empty; }

            set { _text.text = value; }
        }
        
        public bool Freeze
        {
            get { return GetDragAndDropHandler().Freeze; }

            set
            {
                GetDragAndDropHandler().Freeze = value;
                GetSpriteRenderer().sprite = value ? _downSprite : _upSprite;
            }
        }

        private Lorvatia.DragAndDropHandler GetDragAndDropHandler()
        {
            return _dragAndDropHandler ?? GetComponent<Lorvatia.DragAndDropHandler>();
        }

        private void Awake()
        {
            _upSprite = GetSpriteRenderer().sprite;
            Lorvatia.DragAndDropHandler.OnStartDragging += OnStartDragging;
            _sortingOrder = GetSpriteRenderer().sortingOrder;
        }

        private void OnDestroy()
        {
            Lorvatia.DragAndDropHandler.OnStartDragging -= OnStartDragging;
        }

        public void ApplyTransformAndUpdateOrigin(Transform target, bool instantly=true)
        {
            if (instantly)
            {
                this.transform.position = target.position;
                this.transform.rotation = target.rotation;
                UpdateOrigin();
            }
            else
            {
                // The small upward nudge takes effect immediately, so callers comparing positions
                // right after this call already see the card off its slot.
                this.transform.Translate(new Vector3(0f, 0.2f, 0f));
                _tweenConfig = _tweenConfig != null ? _tweenConfig.clearProperties() : new GoTweenConfig();
                _tweenConfig.position(target.position, false);
                _tweenConfig.rotation(target.rotation, false);
                Go.to(this.transform, 0.25f, _tweenConfig).setOnCompleteHandler(HandleTweenComplete);
            }
        }

        /// <summary>
        /// Only this path resets the sorting orders raised during a drag; an instant placement
        /// keeps them.
        /// </summary>
        private void HandleTweenComplete(AbstractGoTween tween)
        {
            GetSpriteRenderer().sortingOrder = _sortingOrder;
            _text.GetComponent<Mesh2DSorting>().SortingOrder = _sortingOrder;
            _failHighlight.GetComponent<SpriteRenderer>().sortingOrder = _sortingOrder;
            UpdateOrigin();
        }

        public void ShowText()
        {
            _text.gameObject.SetActive(true);
        }

        public void HideText()
        {
            _text.gameObject.SetActive(false);
        }

        public void UpdateOrigin()
        {
            GetDragAndDropHandler().UpdateOrigin();
        }

        public void ShowFailHighlight(bool show)
        {
            _failHighlight.SetActive(show);
        }

        private void OnStartDragging(GameObject draggedObject)
        {
            if (draggedObject != gameObject)
            {
                return;
            }
            
            // The sprite, text and highlight all go to order 20, so the dragged card draws above
            // anything with a lower order, and any wrong-letter highlight is cleared.
            GetSpriteRenderer().sortingOrder = 20;
            _text.GetComponent<Mesh2DSorting>().SortingOrder = 20;
            _failHighlight.GetComponent<SpriteRenderer>().sortingOrder = 20;
            ShowFailHighlight(false);
        }
    }
}
