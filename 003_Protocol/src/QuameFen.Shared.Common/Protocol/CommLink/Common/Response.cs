/*
 * Marker response type adding nothing to TransactionBase or IResponse.
 */
using System.Xml.Serialization;

namespace QuameFen.Shared.Common.Protocol.CommLink.Common
{
    public class Response : TransactionBase, IResponse
    {

    }
}
