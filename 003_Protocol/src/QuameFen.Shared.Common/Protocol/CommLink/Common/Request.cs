/*
 * Marker request type adding nothing to TransactionBase or IRequest.
 */
namespace QuameFen.Shared.Common.Protocol.CommLink.Common
{
    public class Request : TransactionBase, IRequest
    {
    }
}
