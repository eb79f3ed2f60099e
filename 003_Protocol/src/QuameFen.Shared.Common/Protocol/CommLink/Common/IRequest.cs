/*
 * Empty interface: implementers have no members to provide.
 */
namespace QuameFen.Shared.Common.Protocol.CommLink.Common
{
    public interface IRequest
    {
    }
}
