/*
 * Carries one batch of item links through the sync event: a sender builds an ItemSyncRecord for a
 * single item type and wraps it in SyncEventArgs, as PhoneAction does after linking calls.
 */
using System.Collections.Generic;
using PELDEBEX.ServerCluster.Common;

namespace PELDEBEX.Client.Framework.Synchronization.EventArgs
{
    /// <summary>
    /// Links between entities and items of one type that were added or removed.
    /// </summary>
    public class ItemSyncRecord
    {
        public ItemSyncRecord(ItemType itemType, IList<ItemRelation> itemRelations)
        {
            ItemType = itemType;
            ItemRelations = itemRelations;
        }

        public ItemType ItemType { get; private set; }
        /// <summary>
        /// The list is stored as given, not copied, so handlers see the sender's own list object.
        /// </summary>
        public IList<ItemRelation> ItemRelations { get; private set; }
    }

    public class SyncEventArgs : System.EventArgs
    {
        public SyncEventArgs(ItemSyncRecord itemSyncRecord)
        {
            ItemSyncRecord = itemSyncRecord;
        }

        public ItemSyncRecord ItemSyncRecord { get; private set; }
    }
}
