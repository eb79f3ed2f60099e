/*
 * Kinds of thumbnail URL, File or Dropbox, with Unknown as the zero default.
 */
namespace QuameFen.Shared.Core.Models.Dropbox.Thumbnails
{
    public enum ThumbnailUrlType
    {
        Unknown,
        File,
        Dropbox
    }
}
