/*
 * Phone-list version of the library delete worker. It binds the worker to a phone tree list and to
 * the last MultiEntityArgs request. When an entry is removed from the log, it raises the
 * RemoveCall event on the default module and passes a fresh args object built from the deleted
 * phone.
 */
using System;
using PELDEBEX.ServerCluster.Common;
using PELDEBEX.Client.Access.Proxy;
using PELDEBEX.Library.BaseTreeList;
using PELDEBEX.Library.ClientLibrary;

namespace PELDEBEX.Client.Phone.ListPanel
{
    using PELDEBEX.Client.Framework;
    using PELDEBEX.Client.Framework.Main.BusinessPanel.EventArgs;
    using PELDEBEX.Client.Framework.Phone.Action.EventArgs;
    using PELDEBEX.Library.BaseWorker;

    public class DeleteWorker : PELDEBEX.Library.BaseWorker.DeleteWorker<NewPhoneEventArgs>
    {
        public DeleteWorker(ctrlBaseTreeList<NewPhoneEventArgs> treeList, MultiEntityArgs lastRequest)
            : base()
        {
            m_treeList = treeList;
            // The last request is kept for the base delete logic.
            m_lastRequest = lastRequest;
            m_itemType = ItemType.Phone;
        }

        protected override void DeleteFromLog(NewPhoneEventArgs args)
        {
            // A new NewPhoneEventArgs is sent instead of args itself. It copies only Phone,
            // ItemDirection, IsKnown and IsRead, so listeners get just these four values.
            ModuleInfoCollection.DefaultModule.RaiseSupportedEvent(
                "Phone.Action.EventKeys.RemoveCall",
                this,
                new NewPhoneEventArgs
                    {
                        Phone = args.Phone,
                        ItemDirection = args.ItemDirection,
                        IsKnown = args.IsKnown,
                        IsRead = args.IsRead
                    });
        }
    }
}
