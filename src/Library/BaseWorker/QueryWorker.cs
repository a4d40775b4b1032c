using System;
using System.Collections.Generic;
using PELDEBEX.Library.BaseTreeList;
using PELDEBEX.ServerCluster.Common;

namespace PELDEBEX.Library.BaseWorker
{
    /// <summary>
    /// What a query asks for: the items of an entity (only those also linked to the parent, where
    /// one is given) with a direction, whose start lies in [Start, End].
    /// </summary>
    public class QueryParam
    {
        public QueryParam(EntityBase entity, EntityBase parentEntity, ItemDirection itemDirection, DateTime start, DateTime end)
        {
            Entity = entity;
            ParentEntity = parentEntity;
            ItemDirection = itemDirection;
            Start = start;
            End = end;
        }

        public EntityBase Entity { get; private set; }
        public EntityBase ParentEntity { get; private set; }
        public ItemDirection ItemDirection { get; private set; }
        public DateTime Start { get; private set; }
        public DateTime End { get; private set; }
    }

    /// <summary>
    /// Reads items from the server and puts them into the tree list, unless the list was emptied
    /// after the query was started.
    /// </summary>
    public abstract class QueryWorker<T> : TreeListWorker<QueryParam, T> where T : class, ITreeListArgs
    {
        /// <summary>
        /// The list's reset count when each running query was started.
        /// </summary>
        private readonly Dictionary<QueryParam, int> m_resetCounts = new Dictionary<QueryParam, int>();

        protected abstract IList<T> QueryDB(QueryParam param);

        protected override void _RunBefore(QueryParam param)
        {
            lock (m_resetCounts)
                m_resetCounts[param] = m_treeList.ResetCount;
        }

        protected override IList<T> _RunAfter(QueryParam param)
        {
            int resetCount;
            try
            {
                IList<T> result = QueryDB(param);
                lock (m_resetCounts)
                    resetCount = m_resetCounts[param];
                m_treeList.AddArgs(result, resetCount);
                return result;
            }
            finally
            {
                lock (m_resetCounts)
                    m_resetCounts.Remove(param);
            }
        }
    }
}
