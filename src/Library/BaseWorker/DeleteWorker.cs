using System.Collections.Generic;
using PELDEBEX.Client.Access.Proxy;
using PELDEBEX.Client.Framework.Business;
using PELDEBEX.Client.Framework.Main.BusinessPanel.EventArgs;
using PELDEBEX.Library.BaseTreeList;

namespace PELDEBEX.Library.BaseWorker
{
    /// <summary>
    /// Removes each item from the entity of the last request: its link on the server, then its
    /// row, then DeleteFromLog.
    /// </summary>
    public abstract class DeleteWorker<T> : TreeListWorker<IList<T>, T> where T : class, ITreeListArgs
    {
        protected MultiEntityArgs m_lastRequest;

        protected abstract void DeleteFromLog(T args);

        protected override IList<T> _RunAfter(IList<T> param)
        {
            foreach (T args in param)
            {
                IEntityItem entity = m_lastRequest.Entities[0];
                ServerProvider.Server.ItemRelationDB.Delete(entity.EntityType, entity.Id, m_itemType, args.ItemId);
                m_treeList.RemoveArgs(new[] { args });
                DeleteFromLog(args);
            }

            return param;
        }
    }

    /// <summary>
    /// What a move does to the list of the worker that moves.
    /// </summary>
    public class TreeListHandler<T> where T : class, ITreeListArgs
    {
        private readonly ctrlBaseTreeList<T> m_treeList;

        public TreeListHandler(ctrlBaseTreeList<T> treeList)
        {
            m_treeList = treeList;
        }

        /// <summary>
        /// The moved items leave the list where it shows them.
        /// </summary>
        public void RemoveMoved(IList<T> args)
        {
            m_treeList.RemoveArgs(args);
        }
    }
}
