// Stand-in for the TinyMessenger library, written from this project's calls (the interfaces in src/Framework/ThirdParty/TinyMessenger/TinyMessenger/TinyMessageInterfaces.cs complete it).
using System;
using System.Collections.Generic;
using System.Diagnostics;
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
            // The sender is held strongly and may be null, whereas TinyMessenger holds a weak
            // reference and throws ArgumentNullException for a null sender.
            Sender = sender;
        }
    }

    #endregion

    #region Subscription token

    /// <summary>
    /// Identifies one subscription to a hub; disposing it unsubscribes.
    /// </summary>
    public sealed class TinyMessageSubscriptionToken : IDisposable
    {
        /// <summary>
        /// The hub is held strongly, so a live token keeps its hub alive, whereas TinyMessenger's
        /// token holds only a weak reference to it.
        /// </summary>
        private readonly TinyMessengerHub _hub;

        internal TinyMessageSubscriptionToken(TinyMessengerHub hub)
        {
            _hub = hub;
        }

        public void Dispose()
        {
            _hub.Unsubscribe(this);
        }
    }

    #endregion

    #region Hub

    /// <summary>
    /// Delivers each published message to every subscriber of its type (or a base type) whose filter accepts it.
    /// Subscriptions are held until they are unsubscribed; useStrongReferences is accepted and makes no difference.
    /// A subscriber that throws does not stop delivery to the others; a subscription's proxy, when one is given, delivers its messages.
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
            return AddSubscription(deliveryAction, m => true, null);
        }

        public TinyMessageSubscriptionToken Subscribe<TMessage>(Action<TMessage> deliveryAction, ITinyMessageProxy proxy)
            where TMessage : class, ITinyMessage
        {
            return AddSubscription(deliveryAction, m => true, proxy);
        }

        /// <summary>
        /// useStrongReferences is ignored, so the action is always held strongly, whereas
        /// TinyMessenger keeps only a weak reference when it is false.
        /// </summary>
        public TinyMessageSubscriptionToken Subscribe<TMessage>(Action<TMessage> deliveryAction, bool useStrongReferences)
            where TMessage : class, ITinyMessage
        {
            return AddSubscription(deliveryAction, m => true, null);
        }

        public TinyMessageSubscriptionToken Subscribe<TMessage>(Action<TMessage> deliveryAction, bool useStrongReferences, ITinyMessageProxy proxy)
            where TMessage : class, ITinyMessage
        {
            return AddSubscription(deliveryAction, m => true, proxy);
        }

        public TinyMessageSubscriptionToken Subscribe<TMessage>(Action<TMessage> deliveryAction, Func<TMessage, bool> messageFilter)
            where TMessage : class, ITinyMessage
        {
            return AddSubscription(deliveryAction, messageFilter, null);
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
            return AddSubscription(deliveryAction, messageFilter, null);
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
            // No argument is checked here, whereas TinyMessenger throws ArgumentNullException for
            // a null action, filter or given proxy. In this stub a null action or filter fails
            // only when a message is published, and PublishInternal catches and logs that failure.
            var oToken = new TinyMessageSubscriptionToken(this);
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
            Unsubscribe(subscriptionToken);
        }

        internal void Unsubscribe(TinyMessageSubscriptionToken subscriptionToken)
        {
            // A null token removes nothing here, whereas TinyMessenger throws
            // ArgumentNullException.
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
                        if (oItem.Proxy == null)
                        {
                            oItem.Subscription.Deliver(message);
                        }
                        else
                        {
                            oItem.Proxy.Deliver(message, oItem.Subscription);
                        }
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
