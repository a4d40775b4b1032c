using System.Collections.Generic;
using PELDEBEX.Client.Access.Proxy;
using PELDEBEX.Client.Framework;
using PELDEBEX.Client.Framework.Attributes;
using PELDEBEX.Client.Framework.Base;
using PELDEBEX.Client.Framework.Phone.Action.EventArgs;
using PELDEBEX.Client.Framework.Synchronization.EventArgs;
using PELDEBEX.ServerCluster.Common;

namespace PELDEBEX.Client.Phone.Action
{
    /// <summary>
    /// Actions on calls that no window does: linking calls to entities.
    /// </summary>
    [ModuleAttribute("Phone.Action.Modules.PhoneAction")]
    public class PhoneAction : BaseModule
    {
        public PhoneAction()
        {
            AddSupportedAction("Phone.Action.SupportedKeys.Associate", OnAssociate);
        }

        /// <summary>
        /// Links the calls to the entity and to its parent, keeping each call's direction, and
        /// tells the program which links were added.
        /// </summary>
        private System.EventArgs OnAssociate(string key, object sender, System.EventArgs e)
        {
            AssociateEventArgs args = (AssociateEventArgs)e;
            List<ItemRelation> relations = new List<ItemRelation>();
            foreach (NewPhoneEventArgs call in args.Args)
            {
                relations.Add(new ItemRelation(args.EntityType, args.Entity.Id, ItemType.Phone, call.Phone.Id, call.ItemDirection));
                if (args.Parent != null)
                    relations.Add(new ItemRelation(args.ParentType, args.Parent.Id, ItemType.Phone, call.Phone.Id, call.ItemDirection));
            }

            foreach (ItemRelation relation in relations)
                ServerProvider.Server.ItemRelationDB.Add(relation);
            ModuleInfoCollection.DefaultModule.RaiseSupportedEvent("Synchronization.EventKeys.ItemSync", this,
                new SyncEventArgs(new ItemSyncRecord(ItemType.Phone, relations)));
            return null;
        }
    }
}
