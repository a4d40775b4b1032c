/*
 * Names which single value of an item changed in an update event.
 */
namespace PELDEBEX.Client.Framework.Default.Types
{
    public enum ItemUpdatedType
    {
        CommentId,
        BinaryFilePath,
        IsKnown,
        IsRead,
        Phone
    }
}
