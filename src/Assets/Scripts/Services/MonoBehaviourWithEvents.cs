/*
 * Base MonoBehaviour that subscribes itself to the EventAggregator singleton in Awake and counts
 * as active while its GameObject is active.
 */
using Assets.UnityLib.EventAggregator;
using UnityEngine;

namespace Assets.Scripts.Services
{
    public abstract class MonoBehaviourWithEvents : MonoBehaviour, ISubscriber
    {
        protected MonoBehaviourWithEvents()
        {
        }

        private void Awake()
        {
            EventAggregator.Instance.Subscribe(this);
        }

        #region ISubscriber Members

        public bool IsActive
        {
            // Uses activeSelf, so only the object's own flag counts, not whether a parent is
            // inactive.
            get { return gameObject.activeSelf; }
        }

        #endregion
    }
}
