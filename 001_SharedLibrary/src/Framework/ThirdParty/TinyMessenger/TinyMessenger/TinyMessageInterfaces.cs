using System;

namespace TinyMessenger
{
    /// <summary>
    /// Base interface for all messages.
    /// </summary>
    public interface ITinyMessage
    {
        /// <summary>
        /// Sender of the message.
        /// May be null.
        /// </summary>
        object Sender { get; }
    }

    /// <summary>
    /// Defines a message proxy that just calls the specified subscriber.
    /// </summary>
    public interface ITinyMessageProxy
    {
        /// <summary>
        /// Delivers the specified message to the subscribing recipient.
        /// </summary>
        /// <param name="message">Message to deliver.</param>
        /// <param name="subscription">Subscription of the recipient.</param>
        void Deliver(ITinyMessage message, ITinyMessageSubscription subscription);
    }

    /// <summary>
    /// Defines a message filter
    /// </summary>
    public interface ITinyMessageSubscription
    {
        /// <summary>
        /// Allocated subscription token for the subscription.
        /// </summary>
        TinyMessageSubscriptionToken SubscriptionToken { get; }

        /// <summary>
        /// Determines if the message should be passed to the Deliver action.
        /// </summary>
        /// <param name="message">Message to test.</param>
        /// <returns>True if the message passes the filter and delivery should be attempted.</returns>
        bool ShouldAttemptDelivery(ITinyMessage message);

        /// <summary>
        /// Deliver to the specified message to the subscription. If possible, deliver this through the proxy.
        /// </summary>
        /// <param name="message">Message to deliver.</param>
        void Deliver(ITinyMessage message);
    }

    /// <summary>
    /// Defines a messenger responsible for:
    ///  - allocating tokens for new subscriptions;
    ///  - accepting new subscriptions;
    ///  - allowing the removal of existing subscriptions;
    ///  - delivering messages to all subscribers using a filter and a delivery proxy.
    /// </summary>
    public interface ITinyMessengerHub
    {
        /// <summary>
        /// Subscribes to a message of the specified type. Uses the TinyMessageProxy.
        /// </summary>
        /// <typeparam name="TMessage">Message type to subscribe to.</typeparam>
        /// <param name="deliveryAction">Action to invoke when message is delivered.</param>
        /// <returns>TinyMessageSubscriptionToken used for unsubscribing.</returns>
        TinyMessageSubscriptionToken Subscribe<TMessage>(Action<TMessage> deliveryAction)
            where TMessage : class, ITinyMessage;

        /// <summary>
        /// Subscribes to a message of the specified type.
        /// </summary>
        /// <typeparam name="TMessage">Message type to subscribe to.</typeparam>
        /// <param name="deliveryAction">Action to invoke when message is delivered.</param>
        /// <param name="proxy">Proxy to call deliveryAction.</param>
        /// <returns>TinyMessageSubscriptionToken used for unsubscribing.</returns>
        TinyMessageSubscriptionToken Subscribe<TMessage>(Action<TMessage> deliveryAction, ITinyMessageProxy proxy)
            where TMessage : class, ITinyMessage;

        /// <summary>
        /// Subscribes to a message of the specified type. Uses the TinyMessageProxy.
        /// </summary>
        /// <typeparam name="TMessage">Message type to subscribe to.</typeparam>
        /// <param name="deliveryAction">Action to invoke when message is delivered.</param>
        /// <param name="useStrongReferences">Use strong references when subscribing - don't use unless needed (see remarks).</param>
        /// <returns>TinyMessageSubscriptionToken used for unsubscribing.</returns>
        /// <remarks>
        /// Using strong references has implications for your code.
        /// Only use them if you fully understand what you are doing.
        /// </remarks>
        TinyMessageSubscriptionToken Subscribe<TMessage>(Action<TMessage> deliveryAction, bool useStrongReferences)
            where TMessage : class, ITinyMessage;

        /// <summary>
        /// Subscribes to a message of the specified type.
        /// </summary>
        /// <typeparam name="TMessage">Message type to subscribe to.</typeparam>
        /// <param name="deliveryAction">Action to invoke when message is delivered.</param>
        /// <param name="useStrongReferences">Use strong references when subscribing - don't use unless needed (see remarks).</param>
        /// <param name="proxy">Proxy to call deliveryAction.</param>
        /// <returns>TinyMessageSubscriptionToken used for unsubscribing.</returns>
        /// <remarks>
        /// Using strong references has implications for your code.
        /// Only use them if you fully understand what you are doing.
        /// </remarks>
        TinyMessageSubscriptionToken Subscribe<TMessage>(Action<TMessage> deliveryAction, bool useStrongReferences, ITinyMessageProxy proxy)
            where TMessage : class, ITinyMessage;

        /// <summary>
        /// Subscribes to a message of the specified type, using a custom message filter. Uses the TinyMessageProxy.
        /// </summary>
        /// <typeparam name="TMessage">Message type to subscribe to.</typeparam>
        /// <param name="deliveryAction">Action to invoke when message is delivered.</param>
        /// <param name="messageFilter">Filter function.</param>
        /// <returns>TinyMessageSubscriptionToken used for unsubscribing.</returns>
        TinyMessageSubscriptionToken Subscribe<TMessage>(Action<TMessage> deliveryAction, Func<TMessage, bool> messageFilter)
            where TMessage : class, ITinyMessage;

        /// <summary>
        /// Subscribes to a message of the specified type, using a custom message filter.
        /// </summary>
        /// <typeparam name="TMessage">Message type to subscribe to.</typeparam>
        /// <param name="deliveryAction">Action to invoke when message is delivered.</param>
        /// <param name="messageFilter">Filter function.</param>
        /// <param name="proxy">Proxy to call deliveryAction.</param>
        /// <returns>TinyMessageSubscriptionToken used for unsubscribing.</returns>
        TinyMessageSubscriptionToken Subscribe<TMessage>(Action<TMessage> deliveryAction, Func<TMessage, bool> messageFilter, ITinyMessageProxy proxy)
            where TMessage : class, ITinyMessage;

        /// <summary>
        /// Subscribes to a message of the specified type, using a custom message filter. Uses the TinyMessageProxy.
        /// </summary>
        /// <typeparam name="TMessage">Message type to subscribe to.</typeparam>
        /// <param name="deliveryAction">Action to invoke when message is delivered.</param>
        /// <param name="messageFilter">Filter function.</param>
        /// <param name="useStrongReferences">Use strong references when subscribing - don't use unless needed (see remarks).</param>
        /// <returns>TinyMessageSubscriptionToken used for unsubscribing.</returns>
        /// <remarks>
        /// Using strong references has implications for your code.
        /// Only use them if you fully understand what you are doing.
        /// </remarks>
        TinyMessageSubscriptionToken Subscribe<TMessage>(Action<TMessage> deliveryAction, Func<TMessage, bool> messageFilter,
            bool useStrongReferences)
            where TMessage : class, ITinyMessage;

        /// <summary>
        /// Subscribes to a message of the specified type, using a custom message filter.
        /// </summary>
        /// <typeparam name="TMessage">Message type to subscribe to.</typeparam>
        /// <param name="deliveryAction">Action to invoke when message is delivered.</param>
        /// <param name="messageFilter">Filter function.</param>
        /// <param name="useStrongReferences">Use strong references when subscribing - don't use unless needed (see remarks).</param>
        /// <param name="proxy">Proxy to call deliveryAction.</param>
        /// <returns>TinyMessageSubscriptionToken used for unsubscribing.</returns>
        /// <remarks>
        /// Using strong references has implications for your code.
        /// Only use them if you fully understand what you are doing.
        /// </remarks>
        TinyMessageSubscriptionToken Subscribe<TMessage>(Action<TMessage> deliveryAction, Func<TMessage, bool> messageFilter,
            bool useStrongReferences, ITinyMessageProxy proxy)
            where TMessage : class, ITinyMessage;

        /// <summary>
        /// Unsubscribes from a particular message type.
        /// Does not throw an exception if the subscription is not found.
        /// </summary>
        /// <typeparam name="TMessage">Message type to unsubscribe from.</typeparam>
        /// <param name="subscriptionToken">Subscription token received from Subscribe.</param>
        void Unsubscribe<TMessage>(TinyMessageSubscriptionToken subscriptionToken)
            where TMessage : class, ITinyMessage;

        /// <summary>
        /// Publishes a message to any subscribers.
        /// </summary>
        /// <typeparam name="TMessage">Message type to deliver.</typeparam>
        /// <param name="message">Message instance to deliver.</param>
        void Publish<TMessage>(TMessage message)
            where TMessage : class, ITinyMessage;

        /// <summary>
        /// Publishes a message to any subscribers asynchronously.
        /// </summary>
        /// <typeparam name="TMessage">Message type to deliver.</typeparam>
        /// <param name="message">Message instance to deliver.</param>
        void PublishAsync<TMessage>(TMessage message) where TMessage : class, ITinyMessage; 

        /// <summary>
        /// Publishes a message to any subscribers asynchronously.
        /// </summary>
        /// <typeparam name="TMessage">Message type to deliver.</typeparam>
        /// <param name="message">Message instance to deliver.</param>
        /// <param name="callback">Method to call when all subscribers have received the message</param>
        void PublishAsync<TMessage>(TMessage message, AsyncCallback callback) where TMessage : class, ITinyMessage;
    }
}
