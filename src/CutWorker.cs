/*
 * Variant of the phone copy worker that marks the drag payload as a cut rather than a copy.
 * Building the array, the PhoneDragItem and the clipboard file drop are all inherited from
 * CopyWorker.
 */
namespace PELDEBEX.Client.Phone.ListPanel
{
    using System.Collections.Generic;
    using System.Windows.Forms;

    using PELDEBEX.Client.Framework;
    using PELDEBEX.Client.Framework.Phone.Action.EventArgs;
    using PELDEBEX.Library.BaseTreeList;
    using PELDEBEX.ServerCluster.Common;

    /// <summary>
    ///     Cut phone worker work object.
    /// </summary>
    /// <remarks>
    ///     Cut出来后，要记录该Relation的ID，以便在下一步的移动中删除原记录
    /// </remarks>
    internal class CutWorker : CopyWorker
    {
        #region Constructors and Destructors

        /// <summary>
        /// fromEntity is stored by CopyWorker and placed in each PhoneDragItem as the source side
        /// of the cut.
        /// </summary>
        public CutWorker(ctrlBaseTreeList<NewPhoneEventArgs> treeList, EntityBase fromEntity)
            : base(treeList, fromEntity)
        {
        }

        #endregion

        #region Methods

        /// <summary>
        /// Only this one-argument overload is overridden. CopyWorker._RunAfter calls it through
        /// virtual dispatch and so gets CopyType.Cut.
        /// </summary>
        protected override DataObject GetDragObj(IList<NewPhoneEventArgs> args)
        {
            // 注意这里要设置为Cut，可以让拖放时去源目标处删除该Relation
            return this.GetDragObj(args, CopyType.Cut);
        }

        #endregion
    }
}
