/*
 * Dropbox thumbnail size choices, valued zero for Small through four for ExtraLarge2.
 */
namespace QuameFen.Shared.CloudStorage.Dropbox.StorageProvider
{
  public enum DropboxThumbnailSize
  {
    Small = 0
    , Medium
    , Large
    , ExtraLarge
    , ExtraLarge2
  };
}
