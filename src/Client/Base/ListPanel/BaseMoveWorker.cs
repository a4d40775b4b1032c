using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using PELDEBEX.Client.Access.Proxy;
using PELDEBEX.Client.Framework;
using PELDEBEX.Client.Framework.Business;
using PELDEBEX.Client.Framework.Synchronization.EventArgs;
using PELDEBEX.Client.Language;
using PELDEBEX.Library.BaseTreeList;
using PELDEBEX.Library.BaseWorker;
using PELDEBEX.Library.FormLibrary;
using PELDEBEX.ServerCluster.Common;

namespace PELDEBEX.Client.Base.ListPanel
{
    /// <summary>
    /// Moves items from the entity they were cut from to another. An item already linked to the
    /// target is left as it was, with a message; each other item is moved once the user agrees:
    /// its link to the source goes, the links GetRelations names are added. The moved items leave
    /// this list, and the program is told which links changed, so the lists showing them reload.
    /// </summary>
    public abstract class BaseMoveWorker<TDrag, TArgs> : TreeListWorker<MoveEventArgs<TDrag, TArgs>, TArgs>
        where TDrag : BaseDragItem
        where TArgs : class, ITreeListArgs
    {
        protected TreeListHandler<TArgs> m_treeListHandler;
        protected MoveEventArgs<TDrag, TArgs> m_associateArgs;

        protected BaseMoveWorker(ctrlBaseTreeList<TArgs> treeList)
        {
            m_treeList = treeList;
        }

        protected abstract string GetDuplicateString(TArgs args);

        protected abstract string GetConfirmMoveString(TArgs args);

        /// <summary>
        /// The links the item gets at the target.
        /// </summary>
        protected abstract ItemRelation[] GetRelations(TArgs args);

        protected abstract TreeListHandler<TArgs> TreeListHandler { get; }

        protected override IList<TArgs> _RunAfter(MoveEventArgs<TDrag, TArgs> param)
        {
            m_associateArgs = param;
            IItemRelationDB relationDB = ServerProvider.Server.ItemRelationDB;
            EntityBase from = param.Drag.FromEntity;
            IEntityItem to = param.MoveToEntity;
            string caption = LanguageService.GetString("Common.Dialog.Move");
            List<TArgs> moved = new List<TArgs>();
            List<ItemRelation> changed = new List<ItemRelation>();
            ItemType itemType = ItemType.Phone;

            foreach (TArgs args in param.Items)
            {
                ItemRelation[] relations = GetRelations(args);
                itemType = relations[0].RightType;
                if (relationDB.ListAll(itemType, args.ItemId).Any(r => r.LeftType == to.EntityType && r.LeftId == to.Id))
                {
                    PELDEBEXMessageBox.Show(m_owner, GetDuplicateString(args), caption, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    continue;
                }
                if (PELDEBEXMessageBox.Show(m_owner, GetConfirmMoveString(args), caption, MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                    continue;

                relationDB.Delete(from.EntityType, from.Id, itemType, args.ItemId);
                changed.Add(new ItemRelation(from.EntityType, from.Id, itemType, args.ItemId, relations[0].Direction));
                foreach (ItemRelation relation in relations)
                    relationDB.Add(relation);
                changed.AddRange(relations);
                moved.Add(args);
            }

            TreeListHandler.RemoveMoved(moved);
            if (changed.Count > 0)
                ModuleInfoCollection.DefaultModule.RaiseSupportedEvent("Synchronization.EventKeys.ItemSync", this,
                    new SyncEventArgs(new ItemSyncRecord(itemType, changed)));
            return moved;
        }
    }
}
