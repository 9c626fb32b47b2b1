/*
 * Subscriber contracts: an activity flag, and a handler for TMessage messages.
 */
using UnityEngine.Assertions;

namespace Assets.UnityLib.EventAggregator
{
    public interface ISubscriber
    {
        bool IsActive { get; }
    }

    public interface ISubscriber<in TMessage> : ISubscriber
    {
        void HandleMessage(TMessage message);
    }
}
