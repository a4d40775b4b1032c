/*
 * Handles moving phone items onto another entity for the base move worker. It builds the duplicate
 * and confirm messages from the call number and the target entity, and it lists the relations that
 * tie the phone to its parent and to the target. It also creates the tree-list handler on first
 * use.
 */
namespace PELDEBEX.Client.Phone.ListPanel
{
    using System.Windows.Forms;

    using PELDEBEX.Client.Framework;
    using PELDEBEX.Client.Framework.Main.BusinessPanel.EventArgs;
    using PELDEBEX.Client.Framework.Phone.Action.DragItems;
    using PELDEBEX.Client.Framework.Phone.Action.EventArgs;
    using PELDEBEX.Client.Language;
    using PELDEBEX.Library.BaseTreeList;
    using PELDEBEX.Library.BaseWorker;
    using PELDEBEX.ServerCluster.Common;

    using Entity = PELDEBEX.Library.ClientLibrary.Entity;

    public class MoveWorker : Base.ListPanel.BaseMoveWorker<PhoneDragItem, NewPhoneEventArgs>
    {
        public MoveWorker(ctrlBaseTreeList<NewPhoneEventArgs> treeList)
            : base(treeList)
        {
        }

        /// <summary>
        /// The number shown depends on direction. An incoming call shows CallerNumber, and any
        /// other direction shows DialNumber.
        /// </summary>
        protected override string GetDuplicateString(NewPhoneEventArgs args)
        {
            string callInfo = args.Phone.Direction == ItemDirection.Incoming
                                  ? args.Phone.CallerNumber
                                  : args.Phone.DialNumber;

            // The format arguments, in order, are the call number, the display name of the target
            // entity type, and the target entity's name.
            return string.Format(
                LanguageService.GetString("Dialog.Phone.4"),
                callInfo,
                Entity.GetCurrentEntityName(m_associateArgs.MoveToEntity.EntityType, true, false),
                m_associateArgs.MoveToEntity.Name);
        }

        protected override string GetConfirmMoveString(NewPhoneEventArgs args)
        {
            string callInfo = args.Phone.Direction == ItemDirection.Incoming
                                  ? args.Phone.CallerNumber
                                  : args.Phone.DialNumber;

            // Same arguments as the duplicate message, but using the confirm-move text.
            return string.Format(
                LanguageService.GetString("Dialog.Phone.7"),
                callInfo,
                Entity.GetCurrentEntityName(m_associateArgs.MoveToEntity.EntityType, true, false),
                m_associateArgs.MoveToEntity.Name);
        }

        /// <summary>
        /// The relations to record for the moved phone depend on the parent.
        /// </summary>
        protected override ItemRelation[] GetRelations(NewPhoneEventArgs args)
        {
            // When the parent is a Contact, the phone keeps a relation to it as well. For example,
            // phone 7 under contact 3 moved to entity X gives [Contact 3 to phone 7, X to phone
            // 7].
            if (m_associateArgs.Parent != null && (m_associateArgs.Parent.EntityType == EntityType.Contact))
            {
                ItemRelation[] retValue = new ItemRelation[2];
                retValue[0] = new ItemRelation(
                    m_associateArgs.Parent.EntityType,
                    m_associateArgs.Parent.Id,
                    ItemType.Phone,
                    args.Phone.Id,
                    args.ItemDirection);
                retValue[1] = new ItemRelation(
                    m_associateArgs.MoveToEntity.EntityType,
                    m_associateArgs.MoveToEntity.Id,
                    ItemType.Phone,
                    args.Phone.Id,
                    args.ItemDirection);
                return retValue;
            }
            else
            {

                ItemRelation[] retValue = new ItemRelation[1];
                retValue[0] = new ItemRelation(
                    m_associateArgs.MoveToEntity.EntityType,
                    m_associateArgs.MoveToEntity.Id,
                    ItemType.Phone,
                    args.Phone.Id,
                    args.ItemDirection);
                return retValue;
            }
        }

        /// <summary>
        /// The handler is created from m_treeList the first time it is read, and the same instance
        /// is reused after that.
        /// </summary>
        protected override TreeListHandler<NewPhoneEventArgs> TreeListHandler
        {
            get
            {
                if (null == m_treeListHandler)
                    m_treeListHandler = new TreeListHandler<NewPhoneEventArgs>(m_treeList);
                return m_treeListHandler;
            }
        }
        
    }
}
