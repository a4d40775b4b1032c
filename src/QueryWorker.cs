/*
 * Loads phone records and wraps each one as a NewPhoneEventArgs tagged with a call direction.
 * QueryDB reads through the injected IPhoneDB. For a company viewed outside a project, when the
 * company view setting is All, it merges the incoming and outgoing calls of the company and of
 * every contact it contains, keeping only the first record seen for each Id. In every other case
 * it returns the records for the one direction in the query parameter. GetContactsItems finds the
 * contained contacts through entity relations and returns an empty array if anything fails.
 */
#region

using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using log4net;
using PELDEBEX.Client.Access.Cache.Shared;
using PELDEBEX.Client.Access.Proxy;
using PELDEBEX.Client.Config;
using PELDEBEX.Client.Framework.Business;
using PELDEBEX.Client.Framework.Phone.Action.EventArgs;
using PELDEBEX.Library.BaseTreeList;
using PELDEBEX.Library.BaseWorker;
using PELDEBEX.ServerCluster.Common;
using PELDEBEX.ServerCluster.Phone;

#endregion

namespace PELDEBEX.Client.Phone.ListPanel
{
    using Phone = PELDEBEX.ServerCluster.Phone.Phone;

    public class QueryWorker : QueryWorker<NewPhoneEventArgs>
    {
        #region Fields

        /// <summary>
        /// Shared by all instances; only GetContactsItems writes to it.
        /// </summary>
        private static readonly ILog m_logger = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        private readonly IPhoneDB m_itemDB;

        #endregion

        #region Constructor

        /// <summary>
        /// Reads from ServerProvider.Server.PhoneDB; the second constructor takes any IPhoneDB
        /// instead.
        /// </summary>
        public QueryWorker(ctrlBaseTreeList<NewPhoneEventArgs> treeList) : this(treeList, ServerProvider.Server.PhoneDB)
        {
        }

        public QueryWorker(ctrlBaseTreeList<NewPhoneEventArgs> treeList, IPhoneDB itemDB)
        {
            // m_treeList and m_itemType are not declared here, so they come from the base
            // QueryWorker.
            m_treeList = treeList;
            m_itemDB = itemDB;
            m_itemType = ItemType.Phone;
        }

        #endregion

        #region Functions

        /// <summary>
        /// Queries the DB.
        /// </summary>
        /// <param name="param">The param.</param>
        protected override IList<NewPhoneEventArgs> QueryDB(QueryParam param)
        {
            IEntityItem entityItem = CommonDB.GetEntityItem(param.Entity);
            // If the entity cannot be resolved, nothing is queried and an empty list is returned.
            if (entityItem == null) return new List<NewPhoneEventArgs>();

            // The merge runs only when all three conditions hold. For example, a company under a
            // Project parent falls through to the single-direction read below.
            if (param.Entity.EntityType == EntityType.Company && 
                (param.ParentEntity == null || param.ParentEntity.EntityType != EntityType.Project) &&
                ItemList.Phone.CompanyView == ItemListView.All)
            {
                var items = m_itemDB.ReadAll(param.Entity, param.ParentEntity, ItemDirection.Incoming, param.Start, param.End);
                var args = new List<NewPhoneEventArgs>();
                // Maps each Id to the first Phone added. Reads run in the order company incoming,
                // company outgoing, contacts incoming, contacts outgoing. A call returned by both
                // the incoming and outgoing reads is therefore listed once, as Incoming.
                var ids = new Dictionary<Guid, Phone>();
                foreach (var phone in items)
                {
                    if (!ids.ContainsKey(phone.Id))
                    {
                        ids.Add(phone.Id, phone);
                        args.Add(GetArgs(phone, ItemDirection.Incoming));
                    }
                }

                items = m_itemDB.ReadAll(param.Entity, param.ParentEntity, ItemDirection.Outgoing, param.Start, param.End);
                foreach (var phone in items)
                {
                    if (!ids.ContainsKey(phone.Id))
                    {
                        ids.Add(phone.Id, phone);
                        args.Add(GetArgs(phone, ItemDirection.Outgoing));
                    }
                }

                var phones = GetContactsItems(param.Entity, ItemDirection.Incoming, param.Start, param.End);
                foreach (var phone in phones)
                {
                    // An exception while adding one contact record skips only that record, and the
                    // loop goes on.
                    try
                    {
                        if (!ids.ContainsKey(phone.Id))
                        {
                            ids.Add(phone.Id, phone);
                            args.Add(GetArgs(phone, ItemDirection.Incoming));
                        }
                    }
                    catch
                    {
                    }
                }

                phones = GetContactsItems(param.Entity, ItemDirection.Outgoing, param.Start, param.End);
                foreach (var phone in phones)
                {
                    try
                    {
                        if (!ids.ContainsKey(phone.Id))
                        {
                            ids.Add(phone.Id, phone);
                            args.Add(GetArgs(phone, ItemDirection.Outgoing));
                        }
                    }
                    catch
                    {
                    }
                }

                return args;
            }

            // Uses param.ItemDirection both for the read and as the tag on every result, without
            // removing duplicates.
            var itemList = m_itemDB.ReadAll(param.Entity, param.ParentEntity, param.ItemDirection, param.Start, param.End);
            return itemList.Select(item => GetArgs(item, param.ItemDirection)).ToList();
        }

        /// <summary>
        /// 为公司视图补充联系人电话列表
        /// </summary>
        /// <param name="company"></param>
        /// <param name="direction"></param>
        /// <param name="startDate"></param>
        /// <param name="endDate"></param>
        private Phone[] GetContactsItems(EntityBase company, ItemDirection direction, DateTime startDate, DateTime endDate)
        {
            try
            {
                // Ids of the contacts contained by the company. A null result gives an empty
                // array.
                var contactIds = EntityRelationDB.ListAllIds(EntityType.Company, company.Id, EntityType.Contact, EntityRelationType.Contained);
                if (contactIds == null) return new Phone[0];
                var items = new List<Phone>();

                foreach (var id in contactIds)
                {
                    var contact = new EntityBase(EntityType.Contact,id);
                    var contactItem = (ContactItem)CommonDB.GetEntityItem(contact);
                    // Contacts whose entity item is missing are skipped. An item that is not a
                    // ContactItem makes the cast throw, and the catch below then returns an empty
                    // array for the whole company.
                    if(contactItem == null)
                    {
                        continue;
                    }
                    // The parent is null, so each contact's calls are read without a parent scope.
                    items.AddRange(m_itemDB.ReadAll(contact, null, direction, startDate, endDate));
                }

                return items.ToArray();
            }
            catch (Exception ex)
            {
                // Logs the error and returns an empty array, so QueryDB still returns the
                // company's own calls.
                m_logger.Error("Failed to read the contacts' calls!", ex);
                return new Phone[0];
            }
        }

        /// <summary>
        /// Gets the args.
        /// </summary>
        /// <param name="item">The item.</param>
        /// <param name="itemDirection">The item direction.</param>
        private NewPhoneEventArgs GetArgs(Phone item, ItemDirection itemDirection)
        {
            return new NewPhoneEventArgs(item, itemDirection);
        }

        #endregion
    }
}
