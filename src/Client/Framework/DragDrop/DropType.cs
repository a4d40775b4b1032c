namespace PELDEBEX.Client.Framework.DragDrop
{
    /// <summary>
    /// What a drop does with the items: links them (Copy) or moves them.
    /// </summary>
    public enum DropType
    {
        Copy,
        Move
    }
}
