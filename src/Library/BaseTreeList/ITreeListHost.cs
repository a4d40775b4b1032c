using System;
using System.Data;

namespace PELDEBEX.Library.BaseTreeList
{
    /// <summary>
    /// The control that a tree list shows items for: it makes the table, fills a row for an item
    /// and says which items are shown.
    /// </summary>
    public interface ITreeListHost<T> where T : class, ITreeListArgs
    {
        ctrlBaseTreeList<T> TreeList { get; }

        void InitArgs();

        void AfterInit();

        /// <summary>
        /// Fills the row for one item; false leaves the item out.
        /// </summary>
        bool GetDataRow(T args, DataRow row);

        DataTable GetDataTable();

        void CustomizeColumns();

        bool IsArgsVisible(T args);

        bool IsFilteringAllowed();
    }

    /// <summary>
    /// An item a tree list shows: UID keys its row, ItemId is the item's id on the server and
    /// BinaryFilePath the path of its file, if it has one.
    /// </summary>
    public interface ITreeListArgs
    {
        string UID { get; }

        Guid ItemId { get; }

        string BinaryFilePath { get; }
    }
}
