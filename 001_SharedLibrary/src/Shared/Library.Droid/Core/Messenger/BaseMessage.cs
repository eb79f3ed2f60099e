/*
 * Base for messages sent through the TinyMessenger hub taken from the current TinyIoC container.
 * Instances publish themselves synchronously or asynchronously, and static helpers subscribe typed
 * handlers and release their tokens. Each hub call catches and logs exceptions. Failure comes back
 * as false or a null token instead of an exception, so the hub must be registered in the container
 * before these helpers are used.
 */
using BririDex.Shared.Core.Diagnostics;
using BririDex.Shared.Core.Utilities;
using System;
using TinyIoC;
using TinyMessenger;

namespace BririDex.Shared.Core.Messenger
{
  public class BaseMessage : TinyMessageBase
  {
    #region Life Cycle

    /// <summary>
    /// A null sender is replaced by the string "Sender", so the base constructor always receives a
    /// non-null object.
    /// </summary>
    public BaseMessage (object oSender) : base (oSender != null ? oSender : "Sender")
    {
    }

    public BaseMessage () : this (null)
    {
    }

    #endregion

    #region Publish and Subscribe

    /// <summary>
    /// Returns true only when a hub resolved and Publish returned without throwing; any exception
    /// from resolving or publishing is logged and gives false.
    /// </summary>
    public bool Publish ()
    {
      bool bSuccess = false;

      try
      {
        ITinyMessengerHub hub = TinyIoCContainer.Current.Resolve<ITinyMessengerHub> ();

        if ( hub != null )
        {
          hub.Publish (this);
          bSuccess = true;
        }
      }
      catch ( Exception e )
      {
        Logger.Trace ("[BaseMessage:Publish] EXCEPTION E=" + e.ToString ());
      }

      Logger.Trace ("[BaseMessage:Publish] bSuccess=" + bSuccess.ToString ());
      return bSuccess;
    }

    public bool PublishAsync ()
    {
      bool bSuccess = false;

      try
      {
        ITinyMessengerHub hub = TinyIoCContainer.Current.Resolve<ITinyMessengerHub> ();

        if ( hub != null )
        {
          // True here only means the hand-off to the hub succeeded, not that subscribers have
          // already run.
          hub.PublishAsync (this);
          bSuccess = true;
        }
      }
      catch ( Exception e )
      {
        Logger.Trace ("[BaseMessage:PublishAsync] EXCEPTION E=" + e.ToString ());
      }

      Logger.Trace ("[BaseMessage:PublishAsync] bSuccess=" + bSuccess.ToString ());
      return bSuccess;
    }

    public static TinyMessageSubscriptionToken Subscribe<T> (Action<T> oAction) where T : BaseMessage
    {
      // The always-true filter passes every message of type T to the action.
      return Subscribe<T> (oAction, f => true);
    }

    /// <summary>
    /// Returns null when no hub resolves or Subscribe throws; keep the token, since disposing it
    /// through Unsubscribe is what ends the subscription.
    /// </summary>
    public static TinyMessageSubscriptionToken Subscribe<T> (Action<T> oDeliveryAction, Func<T,bool> oMessageFilter) where T : BaseMessage
    {
      TinyMessageSubscriptionToken oToken = null;

      try
      {
       ITinyMessengerHub hub = TinyIoCContainer.Current.Resolve<ITinyMessengerHub> ();

        if ( hub != null )
        {
          oToken = hub.Subscribe (oDeliveryAction, oMessageFilter);
        }

      }
      catch ( Exception e )
      {
        Logger.Trace ("[BaseMessage:Subscribe] EXCEPTION E=" + e.ToString ());
      }

      Logger.Trace ("[BaseMessage:Subscribe] oToken=" + StringUtilities.ForceString (oToken));
      return oToken;
    }

    public static void Unsubscribe (TinyMessageSubscriptionToken oToken)
    {
      // The null check lets callers pass the result of a failed Subscribe straight in.
      if ( oToken != null )
      {
        oToken.Dispose ();
      }
    }

    #endregion

    #region Utility

    public override string ToString ()
    {
      return StringUtilities.GetProperties (this);
    }

    #endregion
  }
}
