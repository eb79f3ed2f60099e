/*
 * Dropbox auth scheme selector; each value equals the trailing digit in its name.
 */
namespace QuameFen.Shared.CloudStorage.Dropbox.StorageProvider
{
  public enum DropboxAuthType
  {
    oAuth1 = 1
    , oAuth2 = 2
  };
}
