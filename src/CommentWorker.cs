/*
 * Phone-list version of the library comment worker. It binds the worker to a phone tree list and
 * an IPhoneDB. It supplies the Update step, which sends the ItemNew for a phone through that
 * database and puts the phone returned by the database back into the event args.
 */
namespace PELDEBEX.Client.Phone.ListPanel
{
    using PELDEBEX.Client.Access.Proxy;
    using PELDEBEX.Client.Framework.Phone.Action.EventArgs;
    using PELDEBEX.Library.BaseTreeList;
    using PELDEBEX.Library.BaseWorker;
    using PELDEBEX.ServerCluster.Common;

    public class CommentWorker : PELDEBEX.Library.BaseWorker.CommentWorker<NewPhoneEventArgs>
    {
        private readonly IPhoneDB m_itemDB;

        /// <summary>
        /// With no database given, the worker uses the shared ServerProvider.Server.PhoneDB.
        /// </summary>
        public CommentWorker(ctrlBaseTreeList<NewPhoneEventArgs> treeList)
            : this(treeList, ServerProvider.Server.PhoneDB)
        {
        }

        public CommentWorker(ctrlBaseTreeList<NewPhoneEventArgs> treeList, IPhoneDB itemDB)
        {
            m_treeList = treeList;
            m_itemDB = itemDB;
            m_itemType = ItemType.Phone;
        }

        protected override NewPhoneEventArgs Update(NewPhoneEventArgs args, ItemNew itemNew)
        {
            // args.Phone is replaced by the object the database returns, so any later step reads
            // the updated record.
            args.Phone = m_itemDB.Update(args.Phone, itemNew);

            return args;
        }
    }
}
