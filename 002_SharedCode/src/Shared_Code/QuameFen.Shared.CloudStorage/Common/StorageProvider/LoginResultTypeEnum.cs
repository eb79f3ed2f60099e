/*
 * Login outcome codes; Success is zero, and later members count up from one.
 */
namespace QuameFen.Shared.CloudStorage.Common.StorageProvider
{
  public enum LoginResultTypeEnum
  {
    Success = 0
    , ErrorGeneral
    , NotImplemented
    , NotEnabled
    , Requested
  };
}
