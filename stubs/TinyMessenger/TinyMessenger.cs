// Stand-in for the TinyMessenger library, written from this project's calls (the interfaces in src/Framework/ThirdParty/TinyMessenger/TinyMessenger/TinyMessageInterfaces.cs complete it).
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;

namespace TinyMessenger
{
    #region Messages

    /// <summary>
    /// Base class for messages that carry their sender.
    /// </summary>
    public abstract class TinyMessageBase : ITinyMessage
    {
        public object Sender { get; private set; }

        protected TinyMessageBase(object sender)
        {
            Sender = sender;
        }
    }

    #endregion

    #region Subscription token

    /// <summary>
    /// Identifies one subscription; disposing it unsubscribes.
    /// </summary>
    public sealed class TinyMessageSubscriptionToken : IDisposable
    {
        private static readonly MethodInfo _unsubscribeMethod = typeof(ITinyMessengerHub).GetMethod("Unsubscribe");

        private readonly ITinyMessengerHub _hub;
        private readonly Type _messageType;
        private int _disposed;

        public TinyMessageSubscriptionToken(ITinyMessengerHub hub, Type messageType)
        {
            if (hub == null)
            {
                throw new ArgumentNullException(nameof(hub));
            }

            if (messageType == null || !typeof(ITinyMessage).IsAssignableFrom(messageType))
            {
                throw new ArgumentOutOfRangeException(nameof(messageType));
            }

            _hub = hub;
            _messageType = messageType;
        }

        public void Dispose()
        {
            if (Interlocked.Exchange(ref _disposed, 1) == 0)
            {
                _unsubscribeMethod.MakeGenericMethod(_messageType).Invoke(_hub, new object[] { this });
            }
        }
    }

    #endregion

    #region Proxy

    /// <summary>
    /// The proxy used when a subscriber names none: delivers straight to the subscription.
    /// </summary>
    public sealed class DefaultTinyMessageProxy : ITinyMessageProxy
    {
        private static readonly DefaultTinyMessageProxy _instance = new DefaultTinyMessageProxy();

        public static DefaultTinyMessageProxy Instance
        {
            get { return _instance; }
        }

        private DefaultTinyMessageProxy()
        {
        }

        public void Deliver(ITinyMessage message, ITinyMessageSubscription subscription)
        {
            subscription.Deliver(message);
        }
    }

    #endregion

    #region Hub

    /// <summary>
    /// Delivers each published message to every subscriber of its type (or a base type) whose filter accepts it.
    /// Subscriptions are held until they are unsubscribed; useStrongReferences is accepted and makes no difference.
    /// A subscriber that throws does not stop delivery to the others.
    /// </summary>
    public sealed class TinyMessengerHub : ITinyMessengerHub
    {
        #region Subscription record

        private sealed class Subscription<TMessage> : ITinyMessageSubscription
            where TMessage : class, ITinyMessage
        {
            private readonly Action<TMessage> _deliveryAction;
            private readonly Func<TMessage, bool> _messageFilter;

            public TinyMessageSubscriptionToken SubscriptionToken { get; private set; }

            public Subscription(TinyMessageSubscriptionToken token, Action<TMessage> deliveryAction, Func<TMessage, bool> messageFilter)
            {
                SubscriptionToken = token;
                _deliveryAction = deliveryAction;
                _messageFilter = messageFilter;
            }

            public bool ShouldAttemptDelivery(ITinyMessage message)
            {
                TMessage oMessage = message as TMessage;
                return oMessage != null && _messageFilter(oMessage);
            }

            public void Deliver(ITinyMessage message)
            {
                TMessage oMessage = message as TMessage;

                if (oMessage != null)
                {
                    _deliveryAction(oMessage);
                }
            }
        }

        private sealed class SubscriptionItem
        {
            public ITinyMessageProxy Proxy;
            public ITinyMessageSubscription Subscription;
        }

        #endregion

        #region Fields

        private readonly object _subscriptionsLock = new object();
        private readonly List<SubscriptionItem> _subscriptions = new List<SubscriptionItem>();

        #endregion

        #region Subscribe

        public TinyMessageSubscriptionToken Subscribe<TMessage>(Action<TMessage> deliveryAction)
            where TMessage : class, ITinyMessage
        {
            return AddSubscription(deliveryAction, m => true, DefaultTinyMessageProxy.Instance);
        }

        public TinyMessageSubscriptionToken Subscribe<TMessage>(Action<TMessage> deliveryAction, ITinyMessageProxy proxy)
            where TMessage : class, ITinyMessage
        {
            return AddSubscription(deliveryAction, m => true, proxy);
        }

        public TinyMessageSubscriptionToken Subscribe<TMessage>(Action<TMessage> deliveryAction, bool useStrongReferences)
            where TMessage : class, ITinyMessage
        {
            return AddSubscription(deliveryAction, m => true, DefaultTinyMessageProxy.Instance);
        }

        public TinyMessageSubscriptionToken Subscribe<TMessage>(Action<TMessage> deliveryAction, bool useStrongReferences, ITinyMessageProxy proxy)
            where TMessage : class, ITinyMessage
        {
            return AddSubscription(deliveryAction, m => true, proxy);
        }

        public TinyMessageSubscriptionToken Subscribe<TMessage>(Action<TMessage> deliveryAction, Func<TMessage, bool> messageFilter)
            where TMessage : class, ITinyMessage
        {
            return AddSubscription(deliveryAction, messageFilter, DefaultTinyMessageProxy.Instance);
        }

        public TinyMessageSubscriptionToken Subscribe<TMessage>(Action<TMessage> deliveryAction, Func<TMessage, bool> messageFilter, ITinyMessageProxy proxy)
            where TMessage : class, ITinyMessage
        {
            return AddSubscription(deliveryAction, messageFilter, proxy);
        }

        public TinyMessageSubscriptionToken Subscribe<TMessage>(Action<TMessage> deliveryAction, Func<TMessage, bool> messageFilter,
            bool useStrongReferences)
            where TMessage : class, ITinyMessage
        {
            return AddSubscription(deliveryAction, messageFilter, DefaultTinyMessageProxy.Instance);
        }

        public TinyMessageSubscriptionToken Subscribe<TMessage>(Action<TMessage> deliveryAction, Func<TMessage, bool> messageFilter,
            bool useStrongReferences, ITinyMessageProxy proxy)
            where TMessage : class, ITinyMessage
        {
            return AddSubscription(deliveryAction, messageFilter, proxy);
        }

        private TinyMessageSubscriptionToken AddSubscription<TMessage>(Action<TMessage> deliveryAction, Func<TMessage, bool> messageFilter,
            ITinyMessageProxy proxy)
            where TMessage : class, ITinyMessage
        {
            if (deliveryAction == null)
            {
                throw new ArgumentNullException(nameof(deliveryAction));
            }

            if (messageFilter == null)
            {
                throw new ArgumentNullException(nameof(messageFilter));
            }

            if (proxy == null)
            {
                throw new ArgumentNullException(nameof(proxy));
            }

            var oToken = new TinyMessageSubscriptionToken(this, typeof(TMessage));
            var oItem = new SubscriptionItem
            {
                Proxy = proxy,
                Subscription = new Subscription<TMessage>(oToken, deliveryAction, messageFilter)
            };

            lock (_subscriptionsLock)
            {
                _subscriptions.Add(oItem);
            }

            return oToken;
        }

        #endregion

        #region Unsubscribe

        public void Unsubscribe<TMessage>(TinyMessageSubscriptionToken subscriptionToken)
            where TMessage : class, ITinyMessage
        {
            if (subscriptionToken == null)
            {
                throw new ArgumentNullException(nameof(subscriptionToken));
            }

            lock (_subscriptionsLock)
            {
                _subscriptions.RemoveAll(s => ReferenceEquals(s.Subscription.SubscriptionToken, subscriptionToken));
            }
        }

        #endregion

        #region Publish

        public void Publish<TMessage>(TMessage message)
            where TMessage : class, ITinyMessage
        {
            if (message == null)
            {
                throw new ArgumentNullException(nameof(message));
            }

            PublishInternal(message);
        }

        public void PublishAsync<TMessage>(TMessage message)
            where TMessage : class, ITinyMessage
        {
            PublishAsync(message, null);
        }

        public void PublishAsync<TMessage>(TMessage message, AsyncCallback callback)
            where TMessage : class, ITinyMessage
        {
            if (message == null)
            {
                throw new ArgumentNullException(nameof(message));
            }

            Task oTask = Task.Run(() => PublishInternal(message));

            if (callback != null)
            {
                oTask.ContinueWith(t => callback(t), TaskScheduler.Default);
            }
        }

        private void PublishInternal(ITinyMessage message)
        {
            List<SubscriptionItem> oSubscribers;

            // Deliver to a snapshot, so a subscriber may subscribe or unsubscribe while it is called.
            lock (_subscriptionsLock)
            {
                oSubscribers = new List<SubscriptionItem>(_subscriptions);
            }

            foreach (SubscriptionItem oItem in oSubscribers)
            {
                try
                {
                    if (oItem.Subscription.ShouldAttemptDelivery(message))
                    {
                        oItem.Proxy.Deliver(message, oItem.Subscription);
                    }
                }
                catch (Exception oException)
                {
                    Debug.WriteLine("[TinyMessengerHub:Publish] EXCEPTION E=" + oException);
                }
            }
        }

        #endregion
    }

    #endregion
}
