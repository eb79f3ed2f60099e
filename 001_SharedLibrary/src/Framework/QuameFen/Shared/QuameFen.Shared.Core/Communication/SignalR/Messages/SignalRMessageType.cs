/*
 * Lists the kinds of SignalR message; Unknown holds value zero, so a default-initialized field
 * reads as Unknown.
 */
namespace QuameFen.Shared.Core.Communication.SignalR.Messages
{
    public enum SignalRMessageType
    {
        Unknown,
        Ack,

        PrivatePropertyTowCompanyLotsUpdated,

        PrivatePropertySpotterJobAssigned,
        PrivatePropertySpotterJobUnassigned,
        PrivatePropertySpotterJobUpdated,

        PrivatePropertyViolationUpdated,
        
        Ping
    };
}
