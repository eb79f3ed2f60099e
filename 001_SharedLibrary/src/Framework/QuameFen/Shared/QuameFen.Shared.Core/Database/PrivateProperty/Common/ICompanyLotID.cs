/*
 * Lets a type expose a settable 64-bit company lot identifier.
 */
namespace QuameFen.Shared.Core.Database.PrivateProperty.Common
{
    public interface ICompanyLotID
    {
        long CompanyLotID { get; set; }
    }
}
