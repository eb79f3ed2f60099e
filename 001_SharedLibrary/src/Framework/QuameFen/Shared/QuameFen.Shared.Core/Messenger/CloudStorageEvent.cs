/*
 * Cloud storage events for the messenger, with Unknown as the zero default.
 */
namespace QuameFen.Shared.Core.Messenger
{
    public enum CloudStorageEvent
    {
        Unknown,
        FileCreated,
        FileUploaded,
        UploadComplete
    }
}
