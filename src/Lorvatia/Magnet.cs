/*
 * Snaps dragged objects onto a target position. Trigger callbacks record which snappable
 * DragAndDropHandler object overlaps the magnet (collisionObject) and tint the sprite. When
 * DragAndDropHandler reports a drag stop for that same object, it becomes magnetizedObject, is
 * moved or tweened to parentGameObject's position, and OnMagnetizedObject is raised. Starting a
 * drag on the held object or its return to origin releases it, and a module reset clears all three
 * references. The static subscriptions are added in Awake and removed in OnDestroy.
 */
using Lorvatia.Configuration;
using Lorvatia.UserInterface;
using UnityEngine;
using UnityGameBase.Core.XUI;

namespace Lorvatia
{
    public class Magnet : MonoBehaviour
    {
        /// <summary>
        /// Arguments are parentGameObject, the object just snapped, and the object snapped before
        /// it, which may be null.
        /// </summary>
        public delegate void MagnetEvent(GameObject magnetObject, GameObject draggedObject, GameObject priorMagnetizedObject);
        public static event MagnetEvent OnMagnetizedObject;
        public delegate void MagnetTriggerEvent();
        public static event MagnetTriggerEvent OnMagnetTriggerEnter2D;
        public static event MagnetTriggerEvent OnMagnetTriggerExit2D;

        [SerializeField] protected Color colorOnCollision;
        [SerializeField] protected GameObject parentGameObject;
        [SerializeField] protected SpriteRenderer magnetSpriteRenderer;
        [SerializeField] private bool _applyRotation = false;
        /// <summary>
        /// Maximum tilt in degrees applied when the held object is dragged away; values below 0.01
        /// turn it off.
        /// </summary>
        [Range(0, 30)][SerializeField] private float _randomRotationRangeOnDragAway = 0;

        /// <summary>
        /// Not changed anywhere in this class, so _tweenConfig is created and the tween branches
        /// are the ones used.
        /// </summary>
        private bool doMagnetizeTween = true;

        /// <summary>
        /// Snappable object currently overlapping the trigger; it becomes the held object on drop.
        /// </summary>
        private GameObject collisionObject;
        private GameObject magnetizedObject;
        /// <summary>
        /// Previously snapped object, passed as the prior object in the next OnMagnetizedObject.
        /// </summary>
        private GameObject lastMagnetizedObject;
        private Color defaultColor;
        private GoTweenConfig _tweenConfig;
        private float tweenMagnezitePositionDuration = 0.07f;

        /// <summary>
        /// Set by ForceMagnetizedObject; the next trigger enter, whatever object causes it, is
        /// ignored once and the flag is cleared.
        /// </summary>
        private bool wasForced = false;

        private void Awake()
        {
            if (magnetSpriteRenderer) defaultColor = magnetSpriteRenderer.color;
            if (doMagnetizeTween) _tweenConfig = new GoTweenConfig();

            DragAndDropHandler.OnStartDragging += OnStartDragging;
            DragAndDropHandler.OnStopDragging += OnStopDragging;
            DragAndDropHandler.OnReturnToOrigin += OnReturnToOrigin;

            GameManager.OnResetModule += OnResetModule;
        }

        private void OnDestroy()
        {
            DragAndDropHandler.OnStartDragging -= OnStartDragging;
            DragAndDropHandler.OnStopDragging -= OnStopDragging;
            DragAndDropHandler.OnReturnToOrigin -= OnReturnToOrigin;

            GameManager.OnResetModule -= OnResetModule;
        }

        private void OnTriggerEnter2D (Collider2D other) 
        {
            if (wasForced) {
                wasForced = false;
                return;
            }
            
            // While the held object is frozen, a new overlap is handled like an exit, so the
            // magnet neither highlights nor records it.
            if (magnetizedObject && magnetizedObject.GetComponent<DragAndDropHandler>().Freeze)
            {
                OnTriggerExit2D(other);
                return;
            }
            
            GameObject otherObject = other.gameObject;
            DragAndDropHandler handler = otherObject.GetComponent<DragAndDropHandler>();
            if (handler && handler.snapToMagnets)
            {
                collisionObject = otherObject;
                ChangeColorTo(colorOnCollision);
                
                if (OnMagnetTriggerEnter2D != null) OnMagnetTriggerEnter2D();
            }
        }

        private void OnTriggerExit2D (Collider2D other) 
        {
            GameObject otherObject = other.gameObject;
            DragAndDropHandler handler = otherObject.GetComponent<DragAndDropHandler>();
            if (handler && handler.snapToMagnets)
            {
                collisionObject = null;
                ChangeColorTo(defaultColor);
                
                if (OnMagnetTriggerExit2D != null) OnMagnetTriggerExit2D();
            }
        }

        private void ChangeColorTo(Color newColor)
        {
            if (!magnetSpriteRenderer) return;
            
            magnetSpriteRenderer.color = newColor;
        }

        public GameObject GetMagnetizedObject()
        {
            return magnetizedObject;
        }

        public void SetMagnetizedObject(GameObject newMagnetizedObject)
        {
            this.magnetizedObject = newMagnetizedObject;
        }

        public void ResetMagnetizedObject()
        {
            SetMagnetizedObject(null);
        }

        // GetCollidingObject
        public GameObject GetCollidingObject ()
        {
            // A frozen overlapping object is dropped here on read, so callers get null for it.
            if (collisionObject)
            {
                DragAndDropHandler handler = collisionObject.GetComponent<DragAndDropHandler>();
                if (handler && handler.Freeze)
                {
                    collisionObject = null;
                }
            }

            return collisionObject;
        }

        // RejectMagnetziedObject
        public void RejectMagnetziedObject ()
        {
            // Stops tweens on the held object before it is sent back to its origin and released.
            GameManager.KillTweensForGameObject(magnetizedObject);
            ReturnMagnetizedToOrigin();
            magnetizedObject = null;
        }

        private void ReturnMagnetizedToOrigin()
        {
            if (magnetizedObject)
            {
                DragAndDropHandler cardDragDropHandler = magnetizedObject.GetComponent<DragAndDropHandler>();
                if (cardDragDropHandler)
                {
                    cardDragDropHandler.ReturnToOrigin(true);
                }
            }
        }

        private void OnStopDragging(GameObject draggedObject)
        {
            // Only the object that is over this magnet when released snaps; drops anywhere else
            // are ignored.
            if (collisionObject == null || collisionObject != draggedObject) return;

            magnetizedObject = draggedObject;

            Vector3 position = parentGameObject.transform.position;
            // Only x and y come from the magnet; the object keeps its own z.
            position.z = magnetizedObject.transform.position.z;

            if (doMagnetizeTween)
            {
                // The shared config is cleared each time so properties from an earlier tween, such
                // as a rotation, do not carry over.
                _tweenConfig.clearProperties();
                _tweenConfig.position(position);

                if (_applyRotation)
                {
                    _tweenConfig.rotation(parentGameObject.transform.rotation, false);
                }
                Go.to(magnetizedObject.transform, tweenMagnezitePositionDuration, _tweenConfig);

            }
            else
            {
                magnetizedObject.transform.position = position;

                if (_applyRotation)
                {
                    magnetizedObject.transform.rotation = parentGameObject.transform.rotation;
                }
            }

            collisionObject = null;
            ChangeColorTo(defaultColor);

            // The prior object is passed before lastMagnetizedObject is replaced: snapping A then
            // B reports null, then A.
            if (OnMagnetizedObject != null) OnMagnetizedObject(parentGameObject, magnetizedObject, lastMagnetizedObject);
            lastMagnetizedObject = magnetizedObject;
        }

        /// <summary>
        /// Sets the held object directly, without a drop, a move or the event, and arms wasForced.
        /// </summary>
        public void ForceMagnetizedObject(GameObject newMagnetizedObject)
        {
            collisionObject = null;
            ChangeColorTo(defaultColor);

            this.magnetizedObject = newMagnetizedObject;
            this.lastMagnetizedObject = newMagnetizedObject;
            this.wasForced = true;
        }

        public void ResetLasteMagnetizedObject()
        {
            lastMagnetizedObject = null;
        }

        private void OnReturnToOrigin(GameObject draggedObject)
        {
            // Each reference is cleared only if it is the object that went back.
            if (draggedObject == magnetizedObject)
            {
                magnetizedObject = null;
            }

            if (draggedObject == lastMagnetizedObject)
            {
                ResetLasteMagnetizedObject();
            }
        }

        private void OnStartDragging(GameObject draggedObject)
        {
            // Dragging the held object off frees the magnet. With a range of 10, a random z angle
            // between -10 and 10 degrees is applied first.
            if (draggedObject == magnetizedObject)
            {
                // Set magnet rotation random november 2019
                if (_randomRotationRangeOnDragAway >= 0.01f)
                {
                    float randomRotation = Random.Range(-_randomRotationRangeOnDragAway, _randomRotationRangeOnDragAway);
                    if (doMagnetizeTween)
                    {
                        _tweenConfig.clearProperties();
                        _tweenConfig.eulerAngles(new Vector3(0, 0, randomRotation));

                        Go.to(magnetizedObject.transform, tweenMagnezitePositionDuration, _tweenConfig);
                    }
                    else
                    {
                        magnetizedObject.transform.eulerAngles = new Vector3(0, 0, randomRotation);
                    }
                }

                magnetizedObject = null;
            }
        }

        public GameObject GetLastMagnetizedObject()
        {
            return lastMagnetizedObject;
        }

        private void OnResetModule()
        {
            // Tweens on the target, the overlapping object and the held object are stopped before
            // all references are cleared.
            GameManager.KillTweensForGameObject(parentGameObject);
            GameManager.KillTweensForGameObject(collisionObject);
            GameManager.KillTweensForGameObject(magnetizedObject);

            collisionObject = null;
            magnetizedObject = null;
            lastMagnetizedObject = null;

            ChangeColorTo(defaultColor);
        }
    }
}
