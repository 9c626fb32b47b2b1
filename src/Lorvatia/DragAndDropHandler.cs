/*
 * Makes an object draggable with the pointer and keeps a stored Origin to send it back to.
 * OnBeginDrag records it in the static draggedObject and lifts it to z -1, and OnDrag moves it to
 * the pointer's world position. OnEndDrag either tweens it back, when dropToOriginWhenNotSnapped
 * is set and no magnet collision was reported, or resets z to 0 where it was dropped. Magnet
 * collisions arrive through two static OnCollidingMagnetExists events, and a module reset puts the
 * object at its return position at once and clears all drag state.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace Lorvatia
{
  public class DragAndDropHandler : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
  {
    private bool _freeze;
    /// <summary>
    /// Setting Freeze also disables a Collider2D on the object while frozen and re-enables it when
    /// unfrozen, and SetCollideWithMagnet stores false for a frozen object.
    /// </summary>
    public bool Freeze
    {
      get { return _freeze; }
      set
      {
        _freeze = value;
        var collider = GetComponent<Collider2D>();
        if (collider)
          collider.enabled = !value;
      }
    }

    /// <summary>
    /// Shared by every instance: set when a drag begins and cleared on drag end and module reset,
    /// and OnDrag moves nothing while it is null.
    /// </summary>
    public static GameObject draggedObject = null;

    public delegate void DragEvent(GameObject draggedObject);
    public static event DragEvent OnStartDragging;
    public static event DragEvent OnStopDragging;
    
    public static event DragEvent OnReturnToOrigin;
    public delegate Vector3 FindModuleBasedOriginPositionEvent(GameObject draggedObject, Vector3 defaultPosition);
    /// <summary>
    /// When subscribed, ReturnToOrigin moves to the returned position instead of Origin; with
    /// several subscribers, C# multicast invocation yields only the last one's result.
    /// </summary>
    public static event FindModuleBasedOriginPositionEvent OnFindReturnPositionApp1Module1;
    
    public bool snapToMagnets;
    public bool dropToOriginWhenNotSnapped;

    private bool isBeingDragged;
    private bool doesCollideWithMagnet;

    private GoTweenConfig returnToOriginPositionTweenConfig;
    private float tweenPositionDuration = 0.25f;

    public Vector3 Origin { get; private set; }   

    private void Awake()
    {
      UpdateOrigin();

      GameManager.OnResetModule += OnResetModule;
      Module.ModuleDragCardSort.OnCollidingMagnetExists += SetCollideWithMagnet;
      Module.DraggingController.OnCollidingMagnetExists += SetCollideWithMagnet;
    }


    private void OnDestroy()
    {
      GameManager.OnResetModule -= OnResetModule;
      Module.ModuleDragCardSort.OnCollidingMagnetExists -= SetCollideWithMagnet;
      Module.DraggingController.OnCollidingMagnetExists -= SetCollideWithMagnet;
    }

    public bool IsObjectBeingDragged()
    {
      return isBeingDragged;
    }

    public void UpdateOrigin()
    {
      Origin = gameObject.transform.position;
      if (returnToOriginPositionTweenConfig == null)
        returnToOriginPositionTweenConfig = new GoTweenConfig();
      returnToOriginPositionTweenConfig.position(Origin);
    }

    public void ReturnToOrigin(bool doTween = true)
    {
      var moveTargetToUse = Origin;
      if (OnFindReturnPositionApp1Module1 != null)
        moveTargetToUse = OnFindReturnPositionApp1Module1(this.gameObject, this.Origin);
      
      MoveTo(moveTargetToUse, doTween);
      if (OnReturnToOrigin != null)
        OnReturnToOrigin(this.gameObject);
    }

    public void MoveTo(Vector3 newPosition, bool doTween = true, bool updateOrigin = false)
    {
      if (doTween)
      {
        var tweenConfig = new GoTweenConfig().position(newPosition, false);
        if (updateOrigin)
          tweenConfig.onCompleteHandler = t => { UpdateOrigin(); };
        Go.to(gameObject.transform, tweenPositionDuration, tweenConfig);
      }
      else
      {
        gameObject.transform.position = newPosition;
        if (updateOrigin)
          UpdateOrigin();
      }
    }

    public void SetCollideWithMagnet(bool isColliding)
    {
      doesCollideWithMagnet = !Freeze && isColliding;
    }

    private void OnResetModule()
    {
      // Tweens are killed first so a running move cannot override the immediate placement below.
      GameManager.KillTweensForGameObject(this.gameObject);
      ReturnToOrigin(false);
      draggedObject = null;
      isBeingDragged = false;
      doesCollideWithMagnet = false;
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
      draggedObject = this.gameObject;
      // Turns true only once OnDrag has moved the object; ClickHandler reads it to suppress
      // clicks.
      isBeingDragged = false;
      doesCollideWithMagnet = false;

      // set z value to front to send object one layer upwards
      var pos = draggedObject.gameObject.transform.position;
      pos.z = -1f;
      draggedObject.gameObject.transform.position = pos;

      if (OnStartDragging != null)
        OnStartDragging(this.gameObject);
    }

    public void OnDrag(PointerEventData eventData)
    {
      if (draggedObject != null)
      {
        var newPos = Camera.main.ScreenToWorldPoint(eventData.position);
        newPos.z = draggedObject.transform.position.z;
        draggedObject.transform.position = newPos;
        isBeingDragged = true;
      }
    }

    public void OnEndDrag(PointerEventData eventData)
    {
      // with drop to origin when not snapped do not touch the position, it will be overwritten by the tween
      if (dropToOriginWhenNotSnapped && !doesCollideWithMagnet)
      {
        ReturnToOrigin(true);
      }
      else
      {
        // set z value to back to reset layer sorting
        var pos = gameObject.transform.position;
        pos.z = 0f;
        gameObject.transform.position = pos;
      }
      draggedObject = null;
      isBeingDragged = false;
      doesCollideWithMagnet = false;

      if (OnStopDragging != null)
        OnStopDragging(this.gameObject);
    }

    public Vector3 SwapOrigin(Vector3 newOrigin)
    {
      var oldOrigin = Origin;
      // Only Origin changes; the object is not moved.
      Origin = newOrigin;
      return oldOrigin;
    }
  }
}
