/*
 * Storage operation outcome codes, from Success at zero to ErrorLogin at five.
 */
namespace QuameFen.Shared.CloudStorage.Common.StorageProvider
{
  public enum StorageResultTypeEnum
  {
    Success = 0
    , Unknown
    , NotImplemented
    , ErrorGeneral
    , ErrorValidation
    , ErrorLogin
  };
}
