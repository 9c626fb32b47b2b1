/*
 * Raises the static OnClick event with this object on a pointer click, unless a DragAndDropHandler
 * on the same object reports it is being dragged; without that component every click is raised.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace Lorvatia
{
  public class ClickHandler : MonoBehaviour, IPointerClickHandler
  {
    public delegate void ClickEvent(GameObject clickedObject);
    public static event ClickEvent OnClick;
    private DragAndDropHandler dragHandler;

    private void Awake()
    {
      dragHandler = GetComponent<DragAndDropHandler>();
    }

    public void OnPointerClick(PointerEventData eventData)
    {
      var isDragging = false;
      if (dragHandler)
        isDragging = dragHandler.IsObjectBeingDragged();
     
      if (!isDragging && OnClick != null)
        OnClick(this.gameObject);
    }
  }
}
