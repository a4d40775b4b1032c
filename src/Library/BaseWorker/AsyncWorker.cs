using System;
using System.Collections.Generic;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using log4net;
using PELDEBEX.Library.BaseTreeList;
using PELDEBEX.ServerCluster.Common;

namespace PELDEBEX.Library.BaseWorker
{
    /// <summary>
    /// A piece of work on a parameter. Run does it now and lets a failure reach the caller;
    /// BeginRun does it off the UI thread and reports the failure through WorkerException. Both
    /// end with WorkerCompleted, raised where the caller's synchronization context posts it.
    /// </summary>
    public abstract class AsyncWorker<TParam, TResult>
    {
        private static readonly ILog m_logger = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// The window that dialogs of the work belong to.
        /// </summary>
        protected Form m_owner;

        public delegate void WorkerExceptionDelegate(object sender, Exception ex);

        public delegate void WorkerCompletedDelegate(object sender, bool ifSuccessful, TResult ret);

        public event WorkerExceptionDelegate WorkerException;
        public event WorkerCompletedDelegate WorkerCompleted;

        /// <summary>
        /// Does the work on the caller's thread. This client shows no progress and offers no
        /// cancel button, so ifShowProgress and ifAllowCancel change nothing.
        /// </summary>
        public TResult Run(TParam param, bool ifShowProgress, bool ifAllowCancel, Form owner)
        {
            m_owner = owner;
            _RunBefore(param);
            TResult ret = _RunAfter(param);
            if (WorkerCompleted != null)
                WorkerCompleted(this, true, ret);
            return ret;
        }

        /// <summary>
        /// Does the work on a pool thread; a failure is logged and reported.
        /// </summary>
        public void BeginRun(TParam param, bool ifShowProgress, bool ifAllowCancel, Form owner)
        {
            m_owner = owner;
            _RunBefore(param);
            SynchronizationContext context = SynchronizationContext.Current;
            ThreadPool.QueueUserWorkItem(delegate
            {
                TResult ret = default(TResult);
                Exception error = null;
                try
                {
                    ret = _RunAfter(param);
                }
                catch (Exception ex)
                {
                    m_logger.Error(ex);
                    error = ex;
                }

                SendOrPostCallback report = delegate
                {
                    if (error != null && WorkerException != null)
                        WorkerException(this, error);
                    if (WorkerCompleted != null)
                        WorkerCompleted(this, error == null, ret);
                };
                if (context != null)
                    context.Post(report, null);
                else
                    report(null);
            });
        }

        /// <summary>
        /// Runs on the caller's thread before the work.
        /// </summary>
        protected virtual void _RunBefore(TParam param)
        {
        }

        /// <summary>
        /// The work itself.
        /// </summary>
        protected abstract TResult _RunAfter(TParam param);
    }

    /// <summary>
    /// A worker on the items of a tree list.
    /// </summary>
    public abstract class TreeListWorker<TParam, T> : AsyncWorker<TParam, IList<T>> where T : class, ITreeListArgs
    {
        protected ctrlBaseTreeList<T> m_treeList;
        protected ItemType m_itemType;
    }
}
