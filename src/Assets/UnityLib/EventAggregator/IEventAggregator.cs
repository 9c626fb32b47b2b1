// ReSharper disable UnusedTypeParameter
namespace Assets.UnityLib.EventAggregator
{
    /// <summary>
    /// Subscription and publishing contract; subscribers register per message type or untyped
    /// through ISubscriber.
    /// </summary>
    public interface IEventAggregator
    {
        void Subscribe<TMessage>(ISubscriber<TMessage> subscriber);
        void Subscribe(ISubscriber subscriber);

        void Publish<TMessage>(TMessage message);
    }
}
