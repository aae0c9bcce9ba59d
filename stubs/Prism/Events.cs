// Stands in for Prism (Prism.Core, Prism.Events): event aggregator with pub/sub events.
// Subscribers are kept by strong reference and run on the publisher's thread.
using System;
using System.Collections.Generic;

namespace Prism.Events
{
    public interface IEventAggregator
    {
        TEventType GetEvent<TEventType>() where TEventType : EventBase, new();
    }

    public class EventAggregator : IEventAggregator
    {
        private readonly Dictionary<Type, EventBase> _events = new Dictionary<Type, EventBase>();

        public TEventType GetEvent<TEventType>() where TEventType : EventBase, new()
        {
            lock (_events)
            {
                if (!_events.TryGetValue(typeof(TEventType), out var existing))
                {
                    existing = new TEventType();
                    _events[typeof(TEventType)] = existing;
                }
                return (TEventType)existing;
            }
        }
    }

    /// <summary>
    /// Unlike Prism's token, this one holds no unsubscribe action, and the events here have no
    /// Unsubscribe. A subscriber therefore stays subscribed for the event's whole lifetime.
    /// </summary>
    public class SubscriptionToken
    {
    }

    public abstract class EventBase
    {
        private readonly List<Delegate> _subscriptions = new List<Delegate>();

        protected SubscriptionToken InternalSubscribe(Delegate action)
        {
            if (action == null) throw new ArgumentNullException(nameof(action));
            lock (_subscriptions) _subscriptions.Add(action);
            return new SubscriptionToken();
        }

        protected void InternalPublish(object[] args)
        {
            Delegate[] current;
            lock (_subscriptions) current = _subscriptions.ToArray();
            foreach (var action in current)
                Invoke(action, args);
        }

        private static void Invoke(Delegate action, object[] args)
        {
            try
            {
                action.DynamicInvoke(args);
            }
            catch (System.Reflection.TargetInvocationException ex) when (ex.InnerException != null)
            {
                // Let the subscriber's own exception reach the publisher, as a direct call would.
                System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(ex.InnerException).Throw();
            }
        }
    }

    public class PubSubEvent : EventBase
    {
        public virtual SubscriptionToken Subscribe(Action action) => InternalSubscribe(action);

        public virtual void Publish() => InternalPublish(new object[0]);
    }

    public class PubSubEvent<TPayload> : EventBase
    {
        public virtual SubscriptionToken Subscribe(Action<TPayload> action) => InternalSubscribe(action);

        public virtual void Publish(TPayload payload) => InternalPublish(new object[] { payload });
    }
}
